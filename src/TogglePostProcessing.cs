/*
 * Makes this GameObject's Button flip the assigned behaviour's enabled flag on each click; the
 * flag starts true, so the first click always disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePostProcessing : MonoBehaviour
{
    public MonoBehaviour component;
    private Button btnToggle;
    private bool toggle;
    // Start is called before the first frame update
    void Start()
    {
        this.toggle = true;
        btnToggle = this.GetComponent<Button>();
        btnToggle.onClick.AddListener(ToggleOnOff);
    }

    public void ToggleOnOff()
    {
        toggle = !toggle;
        component.enabled = toggle;
    }
}
