/// <summary>
/// Holds one ability's texture path, localization keys and diamond cost; name and description look
/// up the current language text on every read.
/// </summary>
public class AbilityConfig {
	public string textureFileName;
	private string _name;
	private string _description;
	public int diamondCost;

	public AbilityConfig(string textureFileName, string name, string description, int diamondCost) {
		// Only real texture names get the SushiPowerUps/ folder prefix; "None" leaves the path
		// null.
		if (!textureFileName.Equals("None")) {
			this.textureFileName = "SushiPowerUps/" + textureFileName;
		}
		this._name = name;
		this._description = description;
		this.diamondCost = diamondCost;
	}

	public string name {
		get {
			return Language.Get(_name);
		}
	}

	public string description {
		get {
			return Language.Get(_description);
		}
	}
}
