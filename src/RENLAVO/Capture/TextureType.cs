/*
 * Capture texture kinds: Portrait is the zero default and Thumnail is 1.
 */
namespace RENLAVO.Capture
{
	public enum TextureType
	{
		Portrait = 0,
		Thumnail
	}
}
