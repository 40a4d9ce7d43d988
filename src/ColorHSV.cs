using UnityEngine;


/// <summary>
/// h is in degrees from 0 to 360, while s, v and a run from 0 to 1. An h of -1 marks black or grey,
/// which have no hue.
/// </summary>
internal class ColorHSV {
	private float h;
	private float s;
	private float v;
	private float a;

	public ColorHSV(float h, float s, float v) {
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = 1.0f;
	}

	public ColorHSV(float h, float s, float v, float a) {
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color) {
		this.a = color.a;

		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);    //Min. value of RGB
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);    //Max. value of RGB
		float deltaMax = max - min;             //Delta RGB value

		// Example: (1,0,0) gives v = 1 and s = 1 with the r branch giving h = 0. (0,1,1) gives h =
		// (2 + 1) * 60 = 180.
		this.v = max;   // Value (brightness) is the max of RGB

		if(!Mathf.Approximately(max, 0)) {
			this.s = (deltaMax / max);      // Saturation
		}
		else {
			// all colors are zero, no Saturation and hue
			this.s = 0;
			this.h = -1;
			return;
		}

		if(Mathf.Approximately(min,max)) {             // Grayscale
			this.v = max;
			this.s = 0;
			this.h = -1;
			return;
		}

		// When two channels tie for max, the earlier branch wins, so yellow (1,1,0) is handled by
		// the r branch.
		if(color.r == max) {                    // Between Yellow & Magenta
			this.h = ( color.g - color.b ) / deltaMax;
		}else if(color.g == max) {              // Between Cyan & Yellow
			this.h = 2f + ( color.b - color.r ) / deltaMax;
		}else {                                     // Between Magenta & Cyan
			this.h = 4f + ( color.r - color.g ) / deltaMax;
		}

		// 0-360
		this.h *= 60;
		if(this.h < 0 ) {
			this.h += 360;
		}


	}

	public Color ToColor() {

		// With no saturation the hue is ignored, so the -1 hue of grey never reaches the sector
		// switch.
		if(s == 0) {            // If Saturation is 0 then hue is not valid
			return new Color(v, v, v, a);
		}
		float tempHue = h / 60;
		// i picks one of six 60-degree sectors. For h = 180, s = 1 and v = 1: i = 3, f = 0 and p =
		// 0, so case 3 gives (0,1,1).
		int i = (int) (Mathf.Floor(tempHue));
		float f = tempHue - i;
		float p = v * (1 - s);
		float q = v * (1 - s * f);
		float t = v * (1 - s * (1 - f));


		Color color = new Color(0,0,0,a);

		switch(i) {
		case 0:
			color.r = v;
			color.g = t;
			color.b = p;
			break;
		case 1:
			color.r = q;
			color.g = v;
			color.b = p;
			break;
		case 2:
			color.r = p;
			color.g = v;
			color.b = t;
			break;
		case 3:
			color.r = p;
			color.g = q;
			color.b = v;
			break;
		case 4:
			color.r = t;
			color.g = p;
			color.b = v;
			break;
		default:
			color.r = v;
			color.g = p;
			color.b = q;
			break;
		}

		return color;
	}

}
