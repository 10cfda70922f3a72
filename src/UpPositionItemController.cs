/*
 * Eases the main camera's orthographic size while shouldZoomIn or shouldZoomOut is set. Each frame
 * lerps from the current size toward size minus or plus increament by timeLerp × deltaTime, so the
 * change per frame is increament·timeLerp·deltaTime. Zooming in stops once the size is 9 or below,
 * and zooming out once it reaches 11.5.
 */
using UnityEngine;

public class UpPositionItemController : MonoBehaviour {
    Camera gameCamera;
    Vector3 thisPosition;
    float cameraXPosition;
    GameObject player;
    public float moveForce;
    public float camSize;
    public float camSizeLimit;
    public float increament;
    public float timeLerp;
    public float timeLerpValue;

    public bool shouldZoomIn,shouldZoomOut;
	// Use this for initialization
	void Start () {
        gameCamera = Camera.main;
        player = GameObject.FindGameObjectWithTag("Player");
        camSize = gameCamera.orthographicSize;

    }
    // zooms each frame while its flag is set
    void Update () {
        if (shouldZoomIn)
        {
            ZoomIn();
        }
        if (shouldZoomOut)
        {
            ZoomOut();
        }
    }
    void ZoomIn()
    {
        if(gameCamera.orthographicSize >9)
        {
         // Example: increament 2, timeLerp 3 at 60 fps shrinks the size by 0.1 per frame.
         gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, gameCamera.orthographicSize - increament, timeLerp * Time.deltaTime);
        }
    }
    void ZoomOut()
    {
        if (gameCamera.orthographicSize < 11.5f)
        {
            gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, gameCamera.orthographicSize + increament, timeLerp* Time.deltaTime);
        }
    }
}
