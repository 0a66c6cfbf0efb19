using UnityEngine;

/// <summary>
/// Moves a UISlider toward a target value (0..1) at its speed in value per second, so a bar
/// drains or fills visibly; the sign of the speed only tells the direction the caller expects.
/// </summary>
public class UISliderHelper : MonoBehaviour
{
    public UISlider mySlider;
    private float speed = 1f;
    private float target;

    public static UISliderHelper Get(GameObject go)
    {
        UISliderHelper h = go.GetComponent<UISliderHelper>() ?? go.AddComponent<UISliderHelper>();
        h.mySlider = go.GetComponent<UISlider>();
        h.target = h.mySlider.value;
        return h;
    }

    public float CurValue { get { return mySlider.value; } }

    public void setSpeed(float s)
    {
        speed = s;
    }

    public void MoveTo(float value)
    {
        target = Mathf.Clamp01(value);
    }

    void Update()
    {
        float step = Mathf.Abs(speed) * Time.deltaTime, v = mySlider.value;
        mySlider.value = Mathf.Abs(target - v) <= step ? target : v + (target > v ? step : -step);
    }
}
