// The player's settings, kept across scene loads
public class Settings
{
	public static Settings current = new Settings();
	
	public bool invertMouse;
}
