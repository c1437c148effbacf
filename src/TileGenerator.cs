using UnityEngine;

/// <summary>
/// Moves down as levelProgress grows and destroys itself once entirely below y = 0.
/// </summary>
public class TileElement: MonoBehaviour
{
	public float initOff;
	int col;
	float height;
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Init(float inHeight,float inOff, int inCol,int inRow)
	{	
		
		initOff = inOff;
		col = inCol;
		height = inHeight;
		// Called here so the tile is placed before its first frame.
		Update();
	}
	
	void Update ()
	{
		// 270 matches tileW in TileGenerator, so columns line up.
		Vector3 position = new Vector3(col * 270.0f, initOff - TileGenerator.instance.levelProgress, 0);
		transform.position = position;
		// The tile is removed only after its top edge passes below 0.
		if(position.y < -height)
			{
			// The mesh made by MeshFilter.mesh is not destroyed with the tile.
			Destroy(GetComponent<MeshFilter>().mesh);
			Destroy(gameObject);
		}
	}
}


public class TileGenerator : MonoBehaviour
{
	int cols = 4; // how many cols are they
	float lastGenY; // last Y position of tile
	float tileW = 0; // tile width
	float tileH = 0; // tile height
	float camH = 0; // camera height
	public float levelProgress = 0; // distance to track position
	public Material blackTileMaterial;
	public static TileGenerator instance;
	
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		tileW = 270.0f;
		// 480*270/270 = 480 units per tile.
		tileH = 480.0f*tileW/270.0f;
		// Four columns fill the view width, so aspect 0.5625 gives 1080/0.5625 = 1920.
		camH = tileW*4/Camera.main.aspect;
		// Centres the camera over the four columns at x = 540.
		Camera.main.transform.position = new Vector3(tileW * 2, camH * 0.5f,-camH*0.5f);
		lastGenY = 0;
		levelProgress = 0;
		curRow = 0;
		GenerateRow();
	}
	
	int curCol = 0;
	int curRow = 0;
	
	// Update is called once per frame
	void Update ()
	{
		// Scrolls 1300 units per second; a new row is made while less than one view height of rows
		// lies ahead.
		levelProgress += Time.deltaTime*1300;
		//Generate new row
		if(lastGenY - levelProgress < camH)
			{
			GenerateRow();
		}
	}
	
	public GameObject GenerateSimpleTile()
	{
		GameObject lgo = new GameObject("tile");
		MeshFilter lmf = lgo.AddComponent<MeshFilter>();
		Mesh lm = lmf.mesh;
		
		Vector3[] baseShape = new Vector3[]{
			new Vector3(0,0,0),
			new Vector3(0,tileH,0),
			new Vector3(tileW,tileH,0),
			new Vector3(tileW,0,0),};
		
		lm.vertices = baseShape;
		
		int[] baseTriangles = new int[] {0,1,2,0,2,3};
		lm.triangles = baseTriangles;
		
		Vector2[] baseUv = new Vector2[]{new Vector2(0,0),new Vector2(0,1),new Vector2(1,1),new Vector2(1,0)};
		lm.uv = baseUv;
		
		var r = lgo.AddComponent<MeshRenderer>();
		r.material = blackTileMaterial;
		var te = lgo.AddComponent<TileElement>();
		// All tiles in a row get the same lastGenY, which advances only after the row is done.
		te.Init(tileH,lastGenY,curCol,curRow);
		return lgo;
	}
	
	public void GenerateRow()
	{
		curCol = 0;
		while(curCol < cols)
			{
			var go = GenerateSimpleTile();
			go.transform.position = new Vector3(curCol*tileW,lastGenY,0);
			curCol ++;
		}
		// The next row stacks one tile height above this one.
		lastGenY += tileH;
		curRow ++;
	}
}
