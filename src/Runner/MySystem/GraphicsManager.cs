/*
 * Applies the visual theme to shared materials. Every theme-indexed array is indexed by the
 * Theme's integer value, so each needs one entry per Theme in enum order. SetTheme swaps the
 * decoration, diamond and firework textures and the cloud colours, toggles the cloud shader's
 * inversion keyword and recolours the phone objective. SetTint and SetBeaconColor each change a
 * single material, independently of the current theme.
 */
using Cydelor.Rendering;
using UnityEngine;

namespace Runner.MySystem
{
	public class GraphicsManager : MonoBehaviour
	{
		public Theme theme;

		[Header("Tint")]
		public Material tintMaterial;
		public Color[] tintColors;

		[Header("Flag")]
		public Material flagMaterial;

		[Header("Arm")]
		public Material armMaterial;

		[Header("Decoration")]
		public Texture[] decorationTextures;
		public Color[] themeColors;

		[Header("Diamond/Illusion")]
		public Material diamondMaterial;
		public Texture[] diamondTextures;

		[Header("Firework")]
		public Material fireworkMaterial;
		public Texture[] fireworkTextures;

		[Header("Beacon")]
		public Material beaconMaterial;

		[Header("Cloud")]
		public Material cloudMaterial;
		public Color[] cloudColors;
		public Color[] cloudTroughColors;

		[Header("Skybox")]
		public Material skyboxUrban;
		public Material skyboxUptown;
		public Material skyboxNight;

		/// <summary>
		/// Looked up once so that SetColor does not do a string lookup on every call.
		/// </summary>
		private static readonly int ID_COLOR2 = Shader.PropertyToID("_Color2");
		private const string KEYWORD_INVERT_ON = "INVERT_ON";

		public void SetTint(Theme theme)
		{
			int index = (int)theme;
			tintMaterial.color = tintColors[index];
		}

		public void SetQualityLevel(MyIO.Quality quality)
		{
			QualitySettings.SetQualityLevel((int)quality);
		}

		public void SetBeaconColor(Theme theme)
		{
			SetBeaconColor(themeColors[(int)theme]);
		}

		public void SetBeaconColor(Color color)
		{
			beaconMaterial.color = color;
		}

		public void SetTheme(Theme theme)
		{
			// Skips all work when the theme is unchanged, including the first call if the
			// serialized theme already matches.
			if (theme == this.theme)
			{
				return;
			}
			this.theme = theme;

			int index = (int)theme;
			armMaterial.mainTexture = decorationTextures[index];
			flagMaterial.mainTexture = decorationTextures[index];
			diamondMaterial.mainTexture = diamondTextures[index];
			fireworkMaterial.mainTexture = fireworkTextures[index];
			cloudMaterial.color = cloudColors[index];
			cloudMaterial.SetColor(ID_COLOR2, cloudTroughColors[index]);

			switch (theme)
			{
				case Theme.Urban:
					cloudMaterial.DisableKeyword(KEYWORD_INVERT_ON);
					break;
				case Theme.Night:
				case Theme.Uptown:
					cloudMaterial.EnableKeyword(KEYWORD_INVERT_ON);
					break;
				default:
					break;
			}

			Global.mainPlayer.phone.SetObjectiveColor(themeColors[index]);
		}
	}
}
