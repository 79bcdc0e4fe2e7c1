/*
 * Extension methods for UI Text: a grey flag that only LinkImageText honours, and a fade that
 * rewrites the alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Common
{
	public static class TextUtils
	{
		public static void MakeGrey(this Text text, bool isGrey)
		{
			if (null == text)
			{
				return;
			}
			LinkImageText link = text as LinkImageText;
			if (null == link)
			{
				return;
			}
			link.IsGrey = isGrey;
			link.FontTextureChanged();
		}
		
		public static void MakeAlpha(this Text text, bool isAlpha = true, float alpha = 0.7f)
		{
			if (null == text)
			{
				return;
			}
			// Opacity becomes 1 - alpha, so the default 0.7 gives 0.3; when isAlpha is false the
			// color is written back unchanged.
			text.color = isAlpha ? new Color(text.color.r, text.color.g, text.color.b, 1.0f - alpha) : text.color;
		}
	}
}
