/*
 * Converts a hue, saturation and value triple into a Unity Color. The public integer overload
 * wraps hue into 0–359 and clamps saturation and value to 0–255. It then scales them to 0–1 for
 * the private float overload, which range-checks its inputs and applies the six-sector HSV-to-RGB
 * formula.
 */
using UnityEngine;

public class HsvColor {

	public static Color FromHsv(int h, int s, int v) {
		// Wraps hue by whole turns, so 370 becomes 10 and -30 becomes 330.
		for (; h >= 360; h -= 360) {
		}
		for (; h < 0; h += 360) {
		}
		if (s > 255) s = 255;
		if (s < 0) s = 0;
		if (v > 255) v = 255;
		if (v < 0) v = 0;
		return FromHsv(h, s / 255f, v / 255f);
	}
                                
	private static Color FromHsv(float h, float s, float v) {
		if(360 < h) {
			throw new System.ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
		}
		if(h < 0) {
			throw new System.ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
		}
		if(1 < s) {
			throw new System.ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
		}
		if(s < 0) {
			throw new System.ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
		}
		if(1 < v) {
			throw new System.ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");
		}
		if(v < 0) {
			throw new System.ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");
		}
		float r = 0;
		float g = 0;
		float b = 0;
		Color color = Color.clear;

		if(s == 0) {
			// The gray level is rounded through a 16-bit integer, so each channel ends up a
			// multiple of 1/255.
			short gray = System.Convert.ToInt16(v * 255);
			color = new Color(gray / 255f, gray / 255f, gray / 255f);
		} else {
			// The sector picks which channel gets v, p, q or t; for h=90 and s=v=1 this gives
			// sector 1, f=0.5, p=0 and q=0.5, so the color is (0.5, 1, 0).
			int sector = (int)(Mathf.Floor(h / 60) % 6);
			float f = h / 60 - sector;
			float p = v * (1 - s);
			float q = v * (1 - f * s);
			float t = v * (1 - (1 - f) * s);
			switch(sector) {
				case 0:
					r = v;
					g = t;
					b = p;
					break;
				case 1:
					r = q;
					g = v;
					b = p;
					break;
				case 2:
					r = p;
					g = v;
					b = t;
					break;
				case 3:
					r = p;
					g = q;
					b = v;
					break;
				case 4:
					r = t;
					g = p;
					b = v;
					break;
				case 5:
					r = v;
					g = p;
					b = q;
					break;
			}
			color = new Color(r, g, b);

		}
		return color;
	}
}
