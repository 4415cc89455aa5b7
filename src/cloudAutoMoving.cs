/*
 * Moves a UI element right at speed units per second. Once its x passes the screen width plus half
 * its own width, it jumps back to x equal to minus its width.
 */
using UnityEngine;


public class cloudAutoMoving : MonoBehaviour
{
  [SerializeField] private float speed = 10f;
  private float screenWidth = 1080f;

  void Start()
  {
    screenWidth = Screen.width;
  }
  void Update()
  {
    if (!IsItOutOfTheScreen())
    {
      transform.position += Vector3.right * speed * Time.deltaTime;
    }
    else
    {
      transform.position = new Vector3(-GetComponent<RectTransform>().rect.width, transform.position.y, transform.position.z);
    }
  }

  private bool IsItOutOfTheScreen()
  {
    return GetComponent<RectTransform>().position.x > screenWidth + GetComponent<RectTransform>().rect.width/2; 
  }
}
