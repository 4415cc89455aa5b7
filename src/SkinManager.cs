using UnityEngine;

public class SkinManager : MonoBehaviour {
	public static SkinManager Instance;
	public Skin[] Skins;

	// The skin the player wears; 0 is the default one.
	public int ActiveSkinId {
		get { return PlayerPrefs.GetInt("ActiveSkin", 0); }
	}

	void Awake () {
		Instance = this;
		for (int i = 0; i < Skins.Length; i++) {
			Skins[i].bought = i == 0 || PlayerPrefs.GetInt("SkinBought" + i) == 1;
		}
	}

	public void SetBought (int skinId) {
		Skins[skinId].bought = true;
		PlayerPrefs.SetInt("SkinBought" + skinId, 1);
	}

	/// <summary>
	/// Entry k of any skin's sprites maps to entry k of skin skinId; other sprites stay.
	/// </summary>
	public Sprite ActualSprite (Sprite sprite, int skinId) {
		if (sprite == null || skinId < 0 || skinId >= Skins.Length) return sprite;
		foreach (Skin skin in Skins) {
			int k = skin.sprites.IndexOf(sprite);
			if (k >= 0 && k < Skins[skinId].sprites.Count) return Skins[skinId].sprites[k];
		}
		return sprite;
	}
}
