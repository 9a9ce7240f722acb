/*
 * Loads stored style definitions from Resources by fixed paths, and Resources.Load returns null
 * when no asset exists there. The font path ends in the enum name, so each CustomFontType needs a
 * matching asset.
 */
using UnityEngine;

public class DBProvider : MonoBehaviour {

	public static CustomFontDefinition GetCustomFontDefinition(CustomFontText.CustomFontType fontType) {

		return Resources.Load<CustomFontDefinition>("DBs/CustomFonts/" + fontType.ToString());
	}

	public static ImageFromButtonAdjusterDefinition GetImageFromButtonAdjusterDefinition() {
		return Resources.Load<ImageFromButtonAdjusterDefinition>("DBs/ImageFromButtonAdjuster1");
	}

	public static ImageLeanDefinition GetImageLeanDefinition(ImageLean.ImageLeanEnum type) {
		
		// Type1 and any other value load the first lean asset; only Type2 loads the second.
		switch (type)
		{
			case ImageLean.ImageLeanEnum.Type1:
				return Resources.Load<ImageLeanDefinition>("DBs/ImageLean1");
			case ImageLean.ImageLeanEnum.Type2:
				return Resources.Load<ImageLeanDefinition>("DBs/ImageLean2");
		}
		return Resources.Load<ImageLeanDefinition>("DBs/ImageLean1");
	}

	public static SoundsDBDefinition GetSoundsDB() {
		return Resources.Load<SoundsDBDefinition>("DBs/SoundsDB");
	}
}
