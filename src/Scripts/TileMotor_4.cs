/*
 * Builds one decorated block under this tile on the first RefreshTile call and grows it from zero
 * scale with an animation. SetData copies speed, curve and colour from lord.controls and must run
 * before that first call, because CreateBlock and BlockAnim read those fields. CreateBlock
 * instantiates blockObj, takes its parts from BlockerProperties, nudges the mesh corners by a
 * seeded amount and then bumps currAnimInc. Update sees that change and starts the BlockAnim
 * coroutine once.
 */
using UnityEngine;
using System.Collections;

public class TileMotor_4 : MonoBehaviour {
	public enum State { Nothing, Block }
	enum Mode { CreateBlock }
	
	private bool loaded = false;
	/// <summary>
	/// Update starts one BlockAnim each time currAnimInc differs from prevAnimInc, so adding one to
	/// currAnimInc asks for one animation on the next frame.
	/// </summary>
	private int prevAnimInc;
	private int currAnimInc;
	
	public float createBlockSpeed;
	public AnimationCurve createBlockAnim;
	
	Mode mode;
	
	/// <summary>
	/// Only RefreshTile sets this to false, and nothing sets it back, so a tile builds its block at
	/// most once.
	/// </summary>
	private bool allow = true;

	//the physical block objects
	public GameObject blockObj;
	public Transform platformPos;
	
	public Timelord lord;
	public Vector2 coords;	
	private State state;

    private GameObject killObj;

    private GameObject detailObj;
    private GameObject playerGhost;

    private MeshFilter killObjFilter;
    private MeshFilter detailObjFilter;
    private MeshRenderer detailRenderer;
    private MeshRenderer killObjRenderer;
    private MeshRenderer playerGhostRenderer;

    private float newIncreaseScale;
	private Color blockCol;
    private Color killCurrentCol;
    private bool playerGhostState;

    /// <summary>
    /// Must run before RefreshTile. If it does not, blockCol stays at its default and
    /// createBlockSpeed stays zero, so BlockAnim's loop is skipped.
    /// </summary>
    public void SetData()
    {
       createBlockSpeed = lord.controls.anim_CreateBlockSpeed;
       createBlockAnim = lord.controls.anim_CreateBlock;
       blockCol = lord.controls.timeCol;
    }

    public void RefreshTile()
    {
        // killObjRenderer is null until CreateBlock has run, so the first call skips this. Later
        // calls put back the colour captured when the block was made.
        if (killObjRenderer)
        {
            killObjRenderer.material.color = killCurrentCol;
        }

        if (allow)
        {
            allow = false;

            CreateBlock();
        }
	}
	
	void Update()
	{
		if (loaded == true && currAnimInc != prevAnimInc)
		{
			prevAnimInc = currAnimInc;
			StartCoroutine(BlockAnim());
		}	
	}
	
	// Animate block by scaling it up
	IEnumerator BlockAnim()
	{
		// Starts from the tile's own scale and follows createBlockAnim from 0 to 1 of the
		// duration. Each frame it sets the kill and detail parts to the same scale.
		if (mode == Mode.CreateBlock)
		{
            float elapsedTime = 0;
            Vector3 currentScale = transform.localScale;
            var newScale = new Vector3(7, 7, 7);

            while (elapsedTime < createBlockSpeed)
            {
                Vector3 changeScale = Vector3.Lerp(currentScale, (newScale * 10), (createBlockAnim.Evaluate(elapsedTime / createBlockSpeed)));
                killObj.transform.localScale = changeScale;
                detailObj.transform.localScale = changeScale;

                elapsedTime += Time.deltaTime;
                yield return null;

                // Once the elapsed time reaches createBlockSpeed, both parts are set to exactly 7,
                // whatever the curve gave on the last frame.
                if (elapsedTime >= createBlockSpeed)
                {
                    killObj.transform.localScale = newScale;
                    detailObj.transform.localScale = newScale;
                }

            }
		}
	}
	
	void CreateBlock()
	{
        state = State.Block;

        // The copy is made at the origin and then parented to this tile, so the localRotation and
        // localPosition set below are relative to the tile.
        var myNewTimer = (GameObject)Instantiate(blockObj.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        myNewTimer.name = "Blocker";

        myNewTimer.transform.parent = transform;

        playerGhost = myNewTimer.GetComponent<BlockerProperties>().playerGhost.gameObject;
        playerGhostRenderer = myNewTimer.GetComponent<BlockerProperties>().playerGhostRenderer;
        killObj = myNewTimer.GetComponent<BlockerProperties>().killBlockPos.gameObject;
        killObjFilter = myNewTimer.GetComponent<BlockerProperties>().killBlockFilter;
        killObjRenderer = myNewTimer.GetComponent<BlockerProperties>().killBlockRenderer;
        detailObj = myNewTimer.GetComponent<BlockerProperties>().detailPos.gameObject;
        detailObjFilter = myNewTimer.GetComponent<BlockerProperties>().detailFilter;
        detailRenderer = myNewTimer.GetComponent<BlockerProperties>().detailRenderer;

        // The platform's world y rotation is rounded, so 89.6 counts as 90. Only 90 picks the
        // rotated block and Block_Decor_90. Any other angle, such as 270, uses Block_Decor.
        if (Mathf.Round(platformPos.transform.rotation.eulerAngles.y) == 90)
        {
            myNewTimer.transform.localRotation = Quaternion.Euler(0, 90, 0);
            detailRenderer.material.mainTexture = lord.texAssign.Block_Decor_90;
        }
        else
        {
            detailRenderer.material.mainTexture = lord.texAssign.Block_Decor;
        }

	    myNewTimer.transform.localPosition = new Vector3(0, -0.3f, 0);

        //Adds fun wobble
        var seed = lord.levelID;
        // The vertices come from the ghost block mesh. Mesh.vertices returns a copy of the array,
        // so the edited array has to be assigned back to each filter below.
        var vert = myNewTimer.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;

        var step = 0.09f;

        if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
        {
            step = 0;
        }
        if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky")
        {
            step = 0.1f;
        }

        // Only the first four vertices move. Example: coords (2,3), i 0, seed 1 gives 30, then 0.3
        // after dividing by 100 and taking mod 0.4, then 0.5 after scaling. That is an angle of
        // 180, so the vertex moves (0, -0.09, 0).
        for (int i = 0; i < 4; i++)
        {
            var n = (coords[0] * 3 + coords[1] * 5 + (i * 3) + 7 + (seed * 2)) / 100f % 0.4f * 5f - 1f;
            var angle = n * 360;

            vert[i] = vert[i] + new Vector3(step * Mathf.Sin(angle * Mathf.PI / 180), step * Mathf.Cos(angle * Mathf.PI / 180), 0);
        }

        killObjFilter.mesh.vertices = vert;
        detailObjFilter.mesh.vertices = vert;

        // The parts start at zero scale so that BlockAnim can grow them into view.
        killObj.transform.localScale = new Vector3(0, 0, 0);
		detailObj.transform.localScale = new Vector3(0, 0, 0);
		
		killObj.active = true;
		detailObj.active = true;
		
		// Hides any child whose name contains TimeText once the block is present.
		foreach(Transform child in transform){
			if (child.name.Contains("TimeText"))
				child.gameObject.active = false;
		}

        killObj.GetComponent<MeshRenderer>().material.color = blockCol;
        // Stores the kill colour so that later RefreshTile calls can restore it.
        killCurrentCol = killObjRenderer.material.color;
        mode = Mode.CreateBlock;
		loaded = true;
		currAnimInc += 1;
	}

   

}
