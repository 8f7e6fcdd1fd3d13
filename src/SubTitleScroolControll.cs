/*
 * Sets the prologue scroll speed to 2 while the mouse is held on this object's collider, and drops
 * it to 0.2 on release.
 */
using UnityEngine;

public class SubTitleScroolControll : MonoBehaviour {

    [SerializeField] private GameObject prologueTextObject;
    [SerializeField] private PrologueText scroolTextImage;

    void OnMouseDown()
   {
        scroolTextImage.scrollMagnification = 2f;
   }
   void OnMouseUp()
   {
        scroolTextImage.scrollMagnification = 0.2f;
    }
}
