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

    /// <summary>The helper of the object's slider, added once; null when the object has no UISlider.</summary>
    public static UISliderHelper Get(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        if (slider == null)
        {
            return null;
        }
        UISliderHelper h = go.GetComponent<UISliderHelper>();
        if (h == null)
        {
            h = go.AddComponent<UISliderHelper>();
        }
        h.mySlider = slider;
        h.target = slider.value;
        return h;
    }

    public float CurValue
    {
        get
        {
            return mySlider.value;
        }
    }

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
        float step = Mathf.Abs(speed) * Time.deltaTime;
        float v = mySlider.value;
        if (Mathf.Abs(target - v) <= step)
        {
            mySlider.value = target;
        }
        else if (target > v)
        {
            mySlider.value = v + step;
        }
        else
        {
            mySlider.value = v - step;
        }
    }
}
