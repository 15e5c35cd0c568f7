using UnityEngine;

public class GodDamnLine : MonoBehaviour
{

	/// <summary>
	/// While true, this object is moved to the end of its siblings every frame so it draws above
	/// the others.
	/// </summary>
	public bool bAlwayTop = true;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (!bAlwayTop)
		{
			return;
		}

		// The object is not forced to the top while parking or during the tutorial, so those
		// screens can cover it.
		if (PlayerData.GetInstance()._isParking || PlayerData.GetInstance()._isTutorialing)
		{	//do not need top while in parking
			return;
		}
		GetComponent<RectTransform>().SetAsLastSibling();
	}
}
