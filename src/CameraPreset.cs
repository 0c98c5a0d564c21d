// Camera preset of an avatar; the value is the index into CameraController's presets.
public enum CameraPreset {
	Skier = 0,
	Aircraft = 1,
	Bobsled = 2,
	None = 3
}
