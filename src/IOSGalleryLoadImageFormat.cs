/// <summary>
/// Image formats for loading gallery pictures: PNG 0, JPEG 1.
/// </summary>
public enum IOSGalleryLoadImageFormat{
	PNG 	= 0,
	JPEG 	= 1
}
