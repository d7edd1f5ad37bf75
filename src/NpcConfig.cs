/// <summary>
/// One ranking NPC: a name key, a sprite resource path and a starting score; name returns the
/// localized text for the key on each read.
/// </summary>
public class NpcConfig {
	public string _name;
	public string spriteName;
	public int initialScore;
	
	public NpcConfig(string name, string spriteName, int initialScore) {
		_name = name;
		this.spriteName = spriteName;
		this.initialScore = initialScore;
	}

	public string name {
		get {
			return Language.Get(_name);
		}
	}
}
