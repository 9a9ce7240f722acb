/*
 * Loads stored style definitions from Resources by fixed paths, and Resources.Load returns null
 * when no asset exists there. The font path ends in the enum name, so each CustomFontType needs a
 * matching asset.
 */
using UnityEngine;

public class DBProvider : MonoBehaviour {

	public static CustomFontDefinition GetCustomFontDefinition(CustomFontText.CustomFontType fontType) {

		var customFontDefinition = Resources.Load<CustomFontDefinition>("DBs/CustomFonts/" + fontType.ToString());
		return customFontDefinition;
	}

	public static ImageFromButtonAdjusterDefinition GetImageFromButtonAdjusterDefinition() {
		var imageFromButtonAdjusterDefinition = Resources.Load<ImageFromButtonAdjusterDefinition>("DBs/ImageFromButtonAdjuster1");
		return imageFromButtonAdjusterDefinition;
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
		var soundsDB = Resources.Load<SoundsDBDefinition>("DBs/SoundsDB");
		return soundsDB;
	}
}
