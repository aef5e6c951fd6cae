/*
 * Fades the TextMesh colour back and forth between a and b at lerpSpeed. If a TextActivate is
 * linked, the fade starts only once it reports finished.
 */
using UnityEngine;

public class NeonText : MonoBehaviour
{
	public float lerpSpeed;
	private float lerp;
	public Color a;
	public Color b;
	public TextMesh text;
	public TextActivate activate;

	void Start ()
	{
		text = GetComponent<TextMesh>();
	}

	void Update ()
	{
		lerp += lerpSpeed * Time.deltaTime;
		if (activate == null || activate != null && activate.finished) {
			text.color = Color.Lerp (a, b, Mathf.PingPong (lerp, 1f));
		}
	}

}
