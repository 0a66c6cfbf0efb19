using UnityEngine;

/// <summary>Turns a model about its up axis as the player drags it; with isAutoRotate it also
/// turns slowly on its own.</summary>
public class SpinWithDrag : MonoBehaviour
{
    public bool isAutoRotate;
    public float speed = 0.5f, autoSpeed = 20f;

    void OnDrag(Vector2 delta) { transform.Rotate(new Vector3(0, -delta.x * speed, 0)); }

    void Update()
    {
        if (isAutoRotate) transform.Rotate(new Vector3(0, autoSpeed * Time.deltaTime, 0));
    }
}

/// <summary>Clicking the body plays the named animation from its start.</summary>
public class ClickBodyPlayAni : MonoBehaviour
{
    public Animator animator;
    public string animationName;

    void OnClick() { animator.Play(animationName, -1, 0f); }
}

/// <summary>A seagull circling the point it starts at.</summary>
public class SeagullAction : MonoBehaviour
{
    public float radius = 3f, degreesPerSecond = 30f;
    Vector3 center;
    float angle;

    void Start() { center = transform.position; }

    void Update()
    {
        angle += degreesPerSecond * Time.deltaTime;
        transform.position = center + Quaternion.Euler(0, angle, 0) * new Vector3(radius, 0, 0);
    }
}

/// <summary>Moves the world map's camera over the ground as the player drags.</summary>
public class WorldCameraAction : MonoBehaviour
{
    public float speed = 0.05f;

    void OnDrag(Vector2 delta) { transform.position -= new Vector3(delta.x, 0, delta.y) * speed; }
}
