/*
 * Fades out the intro screen while startFade is set. Each frame it raises the rotor AudioSource
 * volume on selection.Instance.currentAvatar and lerps the alpha of two renderer materials toward
 * zero. Once the main camera is more than 24 units from that avatar, it spawns displayIntroText
 * and destroys itself.
 */
using UnityEngine;

public class FensabexMagicIntro : MonoBehaviour
{
    AudioSource rotorSound;
    public GameObject fadeMovieTex;
    Material movieTex;
    public GameObject fadeBGTex;
    Material BGTex;

    bool startFade = true;

    public GameObject displayIntroText;

    void Start()
    {
        movieTex = fadeMovieTex.GetComponent<Renderer>().material;
        BGTex = fadeBGTex.GetComponent<Renderer>().material;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            startFade = true;
        }

        if (startFade)
        {
            if (rotorSound == null)
            {
                rotorSound = selection.Instance.currentAvatar.GetComponentInChildren<AudioSource>();
            }
            else
            {
                // Volume rises by 1 per second and is clamped to 0..1, so from silence it reaches
                // full volume in about one second.
                rotorSound.volume = Mathf.Clamp(rotorSound.volume + (1 * Time.deltaTime), 0, 1);
            }

            movieTex.color = Color.Lerp(movieTex.color, new Color(movieTex.color.r, movieTex.color.g, movieTex.color.b, 0), 5 * Time.deltaTime);
            BGTex.color = Color.Lerp(BGTex.color, new Color(BGTex.color.r, BGTex.color.g, BGTex.color.b, 0), 5 * Time.deltaTime);

            if (Vector3.Distance(Camera.main.transform.position, selection.Instance.currentAvatar.transform.position) > 24)
            {
                Instantiate(displayIntroText);
				Destroy(gameObject);
            }
        }
    }
}
