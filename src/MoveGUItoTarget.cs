/*
 * Animates a ButtonScriptQuad from its position toward a target button's position after Move is
 * called, optionally scaling it, and hides the object once the animation ends.
 */
using UnityEngine;

public class MoveGUItoTarget : MonoBehaviour 
{
    public ButtonScriptQuad target;
    public float targetScale;

    public float animationTime = 2.0f;

    private ButtonScriptQuad my;
    private float initialScale;
    private float actualScale;

    private float actualTime;
    private bool move = false;
    private Vector2 initialPos;

    public bool animateScale = true;

    void Awake()
    {
        my = GetComponent<ButtonScriptQuad>();
        actualScale = my.scaleFactor;
    }

	// Use this for initialization
	void Start () 
	{
        
	}

    public void Move()
    {
        move = true;
        actualTime = 0;
        initialPos = my.realPos;
        initialScale = actualScale = my.scaleFactor;
        this.transform.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void LateUpdate () 
    {
        if (target != null && move)
        {
            Vector2 finalPos = target.realPos;
            // Squaring the clamped progress eases in: with animationTime 2 and 1 s elapsed, t is
            // 0.25, a quarter of the way; time is added after sampling, so the first frame draws
            // the start position.
            float t = Mathf.Clamp01(actualTime / animationTime);
            t = t * t;
            Vector2 actualPos = Vector2.Lerp(initialPos, finalPos, t);
            actualTime += Time.deltaTime;
            my.realPos = actualPos;

            if (animateScale)
            {
                float actual = Mathf.Lerp(initialScale, targetScale, t);
                actualScale = actual;
            }

            if (t == 1.0f)
            {
                move = false;
                this.transform.gameObject.SetActive(false);
            }
        }

        // Written every frame, even when idle, so the last animated scale is held.
        my.scaleFactor = actualScale;
	}
}
