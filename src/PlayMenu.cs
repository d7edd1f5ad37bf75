public class PlayMenu : Menu {}
