/*
 * All three buttons call next on click, which moves btn1 to the start of its parent's child order
 * and btn2 to the end, so btn2 draws over its siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial : MonoBehaviour
{

	public Button btn1;
	public Button btn2;
	public Button btn3;
	// Start is called before the first frame update
	void Start()
    {
		btn1.onClick.AddListener(next);
		btn2.onClick.AddListener(next);
		btn3.onClick.AddListener(next);
    }

	public void next()
	{
		btn1.gameObject.transform.SetAsFirstSibling();
		btn2.gameObject.transform.SetAsLastSibling();
	}
}
