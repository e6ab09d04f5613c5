/*
 * Stretches the loading bar in proportion to curProgress, which this class only reads. Once
 * progress reaches 1, it places the player on the top solid block at the world's centre, shows
 * PlayObjects and destroys itself, so this runs once.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
    public Transform player;
    public Generator generator;

    public RectTransform loadingBar;
    public float maxWidth = 200.0f;
    public float curProgress;
    public UnityEngine.UI.Text text;
    public GameObject PlayObjects;

	void Start () {
		
	}

    void Update () {
        loadingBar.sizeDelta = new Vector2(maxWidth * curProgress, 10);

        if (curProgress >= 1.0f) {
            // The scan runs from the top down and stops before y 0. The player is placed 4 above
            // the first non-zero block; if none is found, the player stays inactive.
            for (int i = (int)(generator.worldSize.y - 1); i > 0; i--) {
                if (generator.GetBlock(new Vector3(generator.worldSize.x / 2, i, generator.worldSize.z / 2)) != 0) {
					player.position = new Vector3(generator.worldSize.x / 2, i+4, generator.worldSize.z / 2);
					player.gameObject.SetActive(true);
					break;
                }
            }
            
            PlayObjects.SetActive(true);
            Destroy(gameObject);
        }
	}
}
