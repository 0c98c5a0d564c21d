// A page of the menu. The value is the index into Menu.showMenuSelection and getTextureByID;
// Fly, DropIn, Back and Quit act at once and are never used as an index.
public enum MenuPage {
	Map = 0,
	Fly = 1,
	DropIn = 2,
	Avatars = 3,
	Video = 4,
	Audio = 5,
	Save = 6,
	Load = 7,
	Keys = 8,
	Links = 9,
	Help = 10,
	Back = 11,
	Quit = 12,
	SacredGeometry = 13
}
