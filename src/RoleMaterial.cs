/*
 * Gives a role its own copies of its renderers' materials and applies colour, rim and shader
 * changes to all of them together. init must run before any setter, since the setters walk the
 * arrays it fills. Update drives a hurt flash, started by startHurtFlash, that raises the tint and
 * rim width and then brings them back down.
 */
using UnityEngine;

public class RoleMaterial : MonoBehaviour
{
	private Renderer[] renderers;
	private Material[]  materials;
	
	//受击闪光Color相同
	private	const float hurtFlashWidth = 1.2f;
	private bool isHurtFlash;
	private float hurtFlashFactor;
	private float hurtFlashTime = 0.3f;
	private int hurtFlashDirection = 1;
	private Color hurtFlashColor = new Color(1f,202f/255,63f/255,1);

	void Awake()
	{

	}

	public void init()
	{
		// Only renderers on active objects are found; each material is replaced by a new copy, so
		// tinting one role does not touch others that share the asset.
		renderers = GetComponentsInChildren<Renderer>();
		materials = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; ++i)
		{
			materials[i] = new Material(renderers[i].material);
			renderers[i].material = materials[i];
		}
	}

	void Start()
	{
	
	}

	void Update()
	{
		showHurtFlash ();
	}

	public void setDisplay(bool b)
	{
		for (int i = 0; i < renderers.Length; ++i)
		{
			renderers[i].gameObject.SetActive(b);
		}
	}

	public void setColor( Color c)
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			materials[i].color = c;
		}
	}

	public void setTintColor( Color c)
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			materials[i].SetColor("_TintColor",c);
		}
	}

	public void changeShader(string str)
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			materials[i].shader = Shader.Find(str);
		}
	}

	public void backShader()
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			// Restores one fixed shader, whatever changeShader had set.
			materials[i].shader = Shader.Find("Y1/Y1_Role_1");
		}
	}

	public void setRimColor( Color c)
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			materials[i].SetColor("_RimColor",c);
		}
	}

	public void setRimWidth( float f)
	{
		for (int i = 0; i < materials.Length; ++i)
		{
			materials[i].SetFloat("_RimWidth",f);
		}
	}

	/// <summary>
	/// Restarting while a flash is running starts it again from zero instead of stacking.
	/// </summary>
	public void startHurtFlash()
	{
		 isHurtFlash = true;
         hurtFlashFactor = 0.0f;
         hurtFlashDirection = 1;
	}

	public void showHurtFlash()
	{
		if ( isHurtFlash )
        {
			float deltaTime = RealTime.deltaTime;
			
            // With hurtFlashTime at 0.3, a 0.03 s frame moves the factor by 0.1. It climbs for
            // about 10 frames, turns at 1 and falls for about 10 more, roughly 0.6 s in all.
            hurtFlashFactor += hurtFlashDirection * deltaTime / hurtFlashTime;
            if (hurtFlashFactor > 1.0f)
            {
				hurtFlashFactor = 1.0f;
                hurtFlashDirection = -1;
            }
            else if (hurtFlashFactor < 0.0f)
            {
				// When the factor reaches 0 the flash stops, but the lines below still run once,
				// leaving white colour and zero rim width.
				hurtFlashFactor = 0.0f;
                isHurtFlash = false;
            }

			setColor(Color.Lerp(Color.white, hurtFlashColor, hurtFlashFactor));
			setRimWidth( Mathf.Lerp(0f,hurtFlashWidth,hurtFlashFactor));
        }
	}
}
