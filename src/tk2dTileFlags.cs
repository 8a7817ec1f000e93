/// <summary>
/// Bit flags for flipping tiles on X or Y and rotating 90 degrees, each a distinct high bit.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
	None = 0x00000000,
	FlipX = 0x01000000,
	FlipY = 0x02000000,
	Rot90 = 0x04000000,
}
