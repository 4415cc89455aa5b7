/*
 * Marks a menu highlight point with an arrow direction and an optional image.
 */
using UnityEngine;


using UnityEngine.UI;



public class HighlightPoint : MonoBehaviour {

	public MenuHighlightArrowDirection ArrowDirection;



	public Image customImage;

}
