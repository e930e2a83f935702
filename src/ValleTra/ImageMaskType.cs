/*
 * Image mask kinds: ImageMaskType_None is 0, then TLR, TBLR and ROUND as 1 to 3.
 */
namespace ValleTra
{
	public enum ImageMaskType
	{
		ImageMaskType_None,
		ImageMaskType_TLR,
		ImageMaskType_TBLR,
		ImageMaskType_ROUND
	}
}
