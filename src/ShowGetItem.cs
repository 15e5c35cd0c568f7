/*
 * Popup that shows an item icon and a caption, spins a light image behind them, and destroys
 * itself two seconds after InitWithInfo or on a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowGetItem : MonoBehaviour {
    public Animator BackAni;

    public RectTransform ImgLight;
    public Image ImgIcon;
    public Text TxtContent;

    /// <summary>
    /// Degrees per second around z; the negative default turns the light clockwise.
    /// </summary>
    public float RotateSpeed = -45;

	// Use this for initialization
	void Start () {
		
	}

    IEnumerator Vanish() {
        yield return new WaitForSeconds(2.0f);
        Destroy(gameObject);
    }
	
    public void InitWithInfo(string imgPath, string txtContent) {
        Sprite sp = Tools.LoadSprite(imgPath);
        ImgIcon.sprite = sp;
        // Sizes the icon to the sprite's own pixel dimensions.
        ImgIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
        TxtContent.text = txtContent;
        BackAni.SetTrigger("Start");
        // The two-second lifetime counts from this call, not from Start.
        StartCoroutine(Vanish());
    }

	// Update is called once per frame
	void Update () {
        ImgLight.Rotate(0, 0, RotateSpeed * Time.deltaTime);
    }

    public void OnClickClose() {
        Destroy(this.gameObject);
    }
}
