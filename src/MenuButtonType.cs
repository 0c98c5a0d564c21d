// What a MenuButton does when it is clicked.
public enum MenuButtonType {
	MenuSelection,
	Scene,
	Teleport,
	URL
}
