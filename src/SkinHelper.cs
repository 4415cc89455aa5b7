/*
 * Swaps this Image's sprite for a skinned version. The player and the menu use the active skin id,
 * and the two enemies use ids stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinHelper : MonoBehaviour {

    [SerializeField] private Owner owner;

    [System.Serializable]
    private enum Owner
    {
        Player,
        Enemy1,
        Enemy2,
        Menu
    }

    private Image thisImage;

    private void Awake()
    {
        thisImage = this.GetComponent<Image>();
    }

    void Start () {
        SetActualSprite();
	}

    public void SetActualSprite()
    {
        // Without an Image component, the sprite is left unchanged.
        if(thisImage == null)
        {
            return;
        }


        int skinID = SkinManager.Instance.ActiveSkinId;
        if(owner == Owner.Enemy1)
        {
            // A missing key falls back to skin 0.
            skinID = PlayerPrefs.GetInt("EnemyAISkin1", 0);
        }
        else if(owner == Owner.Enemy2)
        {
            skinID = PlayerPrefs.GetInt("EnemyAISkin2", 0);
        }

        // ActualSprite receives the current sprite together with the chosen skin id.
        thisImage.sprite = SkinManager.Instance.ActualSprite(thisImage.sprite, skinID);
    }
}
