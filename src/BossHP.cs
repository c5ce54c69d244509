/*
 * A singleton boss health bar: Start picks the avatar for worlds 1 to 3 and keeps the inspector
 * sprite otherwise, and Show clips the bar.
 */
using Torronor;
using UnityEngine;

public class BossHP : SingletonGame<BossHP>
{
	public tk2dSprite avatar;

	public tk2dClippedSprite barChild;

	private Rect rect;

	private void Start()
	{
		rect = new Rect(0f, 0f, 1f, 1f);
		if (GameSharedPref.GetCurrentWorld() == 1)
		{
			avatar.SetSprite(EncryptManager.decode("FwoDXQIcAxgIADhPFA4NTwU="));
		}
		else if (GameSharedPref.GetCurrentWorld() == 2)
		{
			avatar.SetSprite(EncryptManager.decode("EwYOQQYaMhEfDxNPEA=="));
		}
		else if (GameSharedPref.GetCurrentWorld() == 3)
		{
			avatar.SetSprite(EncryptManager.decode("FQoKSx4UMhEfDxNPEA=="));
		}
	}

	/// <summary>
	/// Keeps the left hp/maxHP share of the bar; 30 of 120 gives width 0.25.
	/// </summary>
	public void Show(float hp, float maxHP)
	{
		rect.width = hp / maxHP;
		barChild.ClipRect = rect;
	}
}
