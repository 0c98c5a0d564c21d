// What kind of avatar a GUIController draws its controls for.
public enum AvatarType {
	Aircraft,
	Skier,
	Bobsled
}
