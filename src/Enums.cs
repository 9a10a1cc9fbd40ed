/// <summary>
/// Region codes ending in None, two carton sizes, and the active-carton choice.
/// </summary>
public enum Region {
	NO = 0,
	VE = 1,
	MI = 2,
	OS = 3,
	SO = 4,
	VESK = 5,
	None = 6,
}

public enum CartonSize {
	One = 0,
	SevenFourths = 1,
}

public enum activeCarton {
	OneLiter = 0,
	SevenFourths = 1,
	None = 2,
}
