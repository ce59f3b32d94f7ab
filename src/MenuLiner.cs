/*
 * Turns a mouse drag into a physics object. While the button is held inside the allowed area,
 * sampled cursor points become a ribbon of triangles offset to both sides of the path, stored
 * relative to a freshly instantiated parent. Update starts a stroke with startDrawing and feeds a
 * point to newPointAt whenever the cursor has moved more than gpDistance. It calls endDrawing on
 * release, on a second touch, on an empty tank, on leaving the area or on a predicted overlap.
 * newPointAt grows the shared vertex, UV, triangle and collider lists and calls meshingLine to
 * rebuild the mesh; endDrawing closes the shape, releases the body to physics and clears every
 * list for the next stroke.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MenuLiner : MonoBehaviour
{

    /// <summary>
    /// Minimum cursor travel before a new path point is sampled, so it is also the rough length of
    /// each ribbon segment.
    /// </summary>
    public float gpDistance = .3f;
    /// <summary>
    /// Half-width of the ribbon: each side vertex sits this far from its path point along the
    /// perpendicular.
    /// </summary>
    public float pointScale = .5f;
    /// <summary>
    /// A stroke cannot start while this is exactly 0 and is ended once it is 0 or below; endDrawing
    /// refills it from maxTank.
    /// </summary>
    public float tank = 200f;
    /// <summary>
    /// A stroke may start while objects &lt;= maxObjects-1, so with 10 the tenth shape is allowed
    /// and the eleventh is not.
    /// </summary>
    public float maxObjects = 10f;
    public float massfactor = 1f;
    [HideInInspector]public float maxTank;
    [HideInInspector]public float objects;

    public bool drawing;
    bool drawable;
    

    int tempDotCount = 0;
    /// <summary>
    /// World-space path points of the current stroke; the first is the click and each later one
    /// lies more than gpDistance from the one before.
    /// </summary>
    public List<Vector3> gp = new List<Vector3>();
    List<Vector3> rechts = new List<Vector3>();
    List<Vector3> links = new List<Vector3>();
    [HideInInspector]public GameObject dot;



	/// <summary>
	/// Vertex layout relative to tempParent: index 0 is the first path point, then every later
	/// point appends a pair, points1 at an odd index and points2 at the following even index.
	/// </summary>
	List<Vector3> allverts = new List<Vector3>();
	List<Vector2> alluvs = new List<Vector2>();
	List<int> alltris = new List<int>();
	/// <summary>
	/// Holds vertex 0 plus every points1 vertex in order; rechtsTemp holds the points2 side and is
	/// appended reversed, so the outline runs out along one side and back along the other.
	/// </summary>
	List<Vector2> colliderPoints = new List<Vector2>();
	


    List<Vector2> rechtsTemp = new List<Vector2>();
    /// <summary>
    /// Scratch outline rebuilt from scratch on every new point and pushed to the PolygonCollider2D.
    /// </summary>
    List<Vector2> preCollider = new List<Vector2>();
    List<Vector2> preColliderR = new List<Vector2>();
    GameObject tempDot;


    /// <summary>
    /// meshingLine replaces these three arrays before they are used, so their initial contents
    /// never reach a mesh.
    /// </summary>
    Vector3[] verts = new Vector3[3];
	Vector2[] uvs = new Vector2 [] { new Vector2 (0,0), new Vector2 (0,1), new Vector2 (1,1) };
	int[] tris = new int[] { 0, 1, 2 };

    public GameObject parent;
    public PhysicsMaterial2D[] physicmaterial = new PhysicsMaterial2D[3];
    GameObject tempParent;
    public int physicIndex;
    public Color matcolor = Color.cyan;



    Vector3 mousePosition;
    Vector2 screenPoint;
    void Awake()
    {

        // Keeps the inspector's starting value so resetTank can restore it after every stroke.
        maxTank = tank;
        changeMaterial(0);

    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Break();
        }
        mousePosition = Input.mousePosition;
        screenPoint = Camera.main.ScreenToWorldPoint(mousePosition);

        // Drawing is only allowed inside the world-space rectangle x in [-22, 22], y in [-9.5,
        // 15].
        if(screenPoint.x <= 22 && screenPoint.x >= -22 && screenPoint.y <= 15 && screenPoint.y >= -9.5)
        {
            drawable = true;
        }else
        {
            drawable = false;
        }

        // True when any 2D collider lies under the cursor, which stops a stroke from starting on
        // top of an existing body.
        bool overlaps = Physics2D.OverlapCircle(screenPoint,.05f);

        if (Input.GetMouseButtonDown(0) && !drawing && tank != 0 && drawable == true && objects <= maxObjects-1 && !overlaps)//starts drawing
        {
            startDrawing();
        }


        else if (Input.GetMouseButtonUp(0) || Input.touchCount > 1)
        {
            if (drawing == true)
            {
                endDrawing();
            }
        }

        if (drawing == true)
        {

            // With two or more points the overlap test moves ahead of the stroke, to a point 1.2
            // segment lengths past the last point; last (1,0) and previous (0,0) give (2.2,0).
            if (tempDotCount >= 2)
            {
                Vector2 lastVec = new Vector2(gp.Last ().x, gp.Last().y);
                Vector2 beforeLastVec = new Vector2(gp.ElementAt(gp.Count -2).x, gp.ElementAt(gp.Count -2).y);
                Vector2 forwardV2 = ((lastVec-beforeLastVec)*1.2f)+lastVec;

                overlaps = Physics2D.OverlapCircle(forwardV2, .05f);
            }

            if (tank <= 0 || drawable == false || overlaps)
            {
                endDrawing();
            }
            else if (((gp.Last() - new Vector3(screenPoint.x, screenPoint.y, 0)).magnitude) > gpDistance) 
				
			{
                // At most one point is added per frame, so a fast cursor jump yields one long
                // segment.
                newPointAt(new Vector3(screenPoint.x, screenPoint.y, 0));
            }
        }




    }
    void newPointAt(Vector3 vec3)
    {

        gp.Add(vec3);
        tempDotCount = gp.Count;

        // startDrawing spawns tempParent at the clicked point, so this first local vertex is
        // always (0,0,0).
        if (tempDotCount == 1)
        {

            Vector3 firstVec3 = gp.First() - tempParent.transform.position;
            allverts.Add(firstVec3);
            // UVs copy the local x and y, so texture coordinates follow world units rather than
            // spanning 0 to 1.
            alluvs.Add(new Vector2(firstVec3.x, firstVec3.y));
            colliderPoints.Add(new Vector2(firstVec3.x, firstVec3.y));

            meshingLine();
        }
        else
        {

            Vector3 tempMainPosVec = gp.ElementAt(gp.Count - 2);
            Vector3 secondVec3 = gp.ElementAt(tempDotCount-1);

            // The two cross products give opposite perpendiculars; a segment along (1,0,0) yields
            // dir (0,-1,0) and dir2 (0,1,0), placing the side vertices 0.5 below and above the new
            // point at the default pointScale.
            Vector3 dir = Vector3.Cross(secondVec3 - tempMainPosVec, Vector3.forward);
            Vector3 dir2 = Vector3.Cross(Vector3.forward, secondVec3 - tempMainPosVec);

            Vector3 points1 = dir.normalized * pointScale + secondVec3 - tempParent.transform.position;
            Vector3 points2 = dir2.normalized * pointScale + secondVec3 - tempParent.transform.position;
            points1.z = 0;
            points2.z = 0;


            allverts.Add(points1);
            allverts.Add(points2);


            alluvs.Add(new Vector2(points1.x, points1.y));
            alluvs.Add(new Vector2(points2.x, points2.y));

            colliderPoints.Add(new Vector2(points1.x, points1.y));
            rechtsTemp.Add(new Vector2(points2.x, points2.y));


            // After three points this produces [v0, v1, v3, v4, v2]: the points1 side forward,
            // then the points2 side reversed.
            preCollider.Clear();
            preColliderR.Clear();
            preCollider.AddRange(colliderPoints);
            preColliderR.AddRange(rechtsTemp);
            preColliderR.Reverse();
            preCollider.AddRange(preColliderR);

            // The collider is added only from the second point on, because a single point has no
            // outline.
            if (tempParent.GetComponent<PolygonCollider2D>() == null)
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }

            tempParent.GetComponent<PolygonCollider2D>().points = preCollider.ToArray();
            // On the second point, the triangle (2,1,0) joins the start vertex to the first side
            // pair, forming a pointed cap.
            if (tempDotCount == 2)
            {
                alltris.Add(2);
                alltris.Add(1);
                alltris.Add(0);
            }

            else
            {

				// Later points add a quad of two triangles between the previous pair (Count-4,
				// Count-3) and the new pair (Count-2, Count-1); after the third point, with Count
				// 5, these are (1,2,4) and (4,3,1).
				alltris.Add(allverts.Count-4);
				alltris.Add(allverts.Count-3);
				alltris.Add(allverts.Count-1);

				alltris.Add(allverts.Count-1);
				alltris.Add(allverts.Count-2);
				alltris.Add(allverts.Count-4);



            }
            meshingLine();
        }
    }



    /// <summary>
    /// Spawning the parent at the cursor makes every stored vertex an offset from the click
    /// position.
    /// </summary>
    void startDrawing()
    { 
        drawing = true;

        tempParent = Instantiate(parent, new Vector3(screenPoint.x, screenPoint.y, 0), Quaternion.identity);

        newPointAt(new Vector3(screenPoint.x, screenPoint.y, 0));
    }



    void endDrawing()
    {

        resetTank();
        // The gap between the first and last path points decides whether the stroke is closed into
        // a loop.
        float distance = (gp.First() - gp.Last()).magnitude;

		
        // A single click becomes a falling circle that is destroyed after one second and never
        // counted in objects.
        if (tempDotCount == 1)//dot material
        {
            tempParent.AddComponent<CircleCollider2D>();
			
            tempParent.GetComponent<Rigidbody2D>().isKinematic = false;
            drawing = false;


            tempDotCount = 0;

            Destroy(tempParent, 1f);

            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();
        }
        else if (distance < 0.5f && tempDotCount > 2)//close material
        {

            // These three triangles connect the last side pair (Count-2, Count-1) to vertex 0 and
            // the first pair (1, 2); with four points, Count 7, they are (0,1,5), (6,2,0) and
            // (6,1,5).
            alltris.Add(0);
            alltris.Add(1);
            alltris.Add(allverts.Count - 2);


            alltris.Add(allverts.Count - 1);
            alltris.Add(2);
            alltris.Add(0);

            alltris.Add(allverts.Count - 1);
            alltris.Add(1);
            alltris.Add(allverts.Count - 2);

            meshingLine();
            tempParent.GetComponent<Rigidbody2D>().isKinematic = false;
            drawing = false;


            tempDotCount = 0;

            // The closed outline runs along the points1 side, back along the points2 side, then
            // through vertices 2 and 1 to wrap onto the start.
            rechtsTemp.Reverse();
            rechtsTemp.Add(allverts.ElementAt(2));
            rechtsTemp.Add(allverts.ElementAt(1));


            colliderPoints.AddRange(rechtsTemp);

            if (tempParent.GetComponent<PolygonCollider2D>() == null)
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }
            tempParent.GetComponent<PolygonCollider2D>().points = colliderPoints.ToArray();


            // physicIndex must be a valid index into physicmaterial.
            tempParent.GetComponent<PolygonCollider2D>().sharedMaterial = physicmaterial[physicIndex];


            objects++;


            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();
        }
        else//not close enough
        {
            // An open stroke gets a tip vertex at the current cursor, which may lie past the last
            // path point, and one triangle from the last side pair to that tip.
            Vector3 finVec3 = new Vector3(screenPoint.x, screenPoint.y, 0) - tempParent.transform.position;
            allverts.Add(finVec3);
            alluvs.Add(new Vector2(finVec3.x, finVec3.y));
            colliderPoints.Add(new Vector2(finVec3.x, finVec3.y));

            alltris.Add(allverts.Count - 3);
            alltris.Add(allverts.Count - 2);
            alltris.Add(allverts.Count - 1);
            meshingLine();
            tempParent.GetComponent<Rigidbody2D>().isKinematic = false;
            drawing = false;


            tempDotCount = 0;

            // The open outline is vertex 0, the points1 side, the tip, then the points2 side
            // reversed.
            rechtsTemp.Reverse();
            colliderPoints.AddRange(rechtsTemp);

            if (tempParent.GetComponent<PolygonCollider2D>() == null)
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }
            tempParent.GetComponent<PolygonCollider2D>().points = colliderPoints.ToArray();
            tempParent.GetComponent<PolygonCollider2D>().sharedMaterial = physicmaterial[physicIndex];
            objects++;

            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();
        }
        // Each ending applies these steps: the mass is multiplied by massfactor instead of being
        // recomputed, and the body moves to the layer named groundLayer, which Movement also looks
        // up by that name.
        tempParent.GetComponent<Rigidbody2D>().useAutoMass = false;
        tempParent.GetComponent<Rigidbody2D>().mass *= massfactor;
        tempParent.gameObject.layer = LayerMask.NameToLayer("groundLayer");


    }

    /// <summary>
    /// Called at the start of endDrawing, so the tank is full again for the next stroke.
    /// </summary>
    void resetTank()
    {
        tank = maxTank;
    }


	/// <summary>
	/// Rebuilds the stroke's Mesh every call from the full accumulated lists, so the cost grows with
	/// stroke length.
	/// </summary>
	void meshingLine() {
		verts = allverts.ToArray();
		uvs = alluvs.ToArray();
		tris = alltris.ToArray();
		
		// While tempDotCount is 1 a new Mesh is created and assigned; later calls reuse that mesh
		// from the SkinnedMeshRenderer, so the first point must pass through here before any
		// other.
		Mesh mesh = tempDotCount == 1 ? new Mesh() : tempParent.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		
		
		tempParent.GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
		// Clearing first drops the old triangles, so assigning the larger vertex array is never
		// checked against stale indices.
		mesh.Clear();
		
		mesh.vertices = verts;
		mesh.uv = uvs;
        mesh.triangles = tris;
        

        // LinearToGammaSpace(1) is 1, so the emission colour equals matcolor; Renderer.material
        // gives this object its own material instance.
        Color finalColor = matcolor * Mathf.LinearToGammaSpace(1);
            tempParent.GetComponent<Renderer>().material.SetColor("_EmissionColor", finalColor);

    }
    public void changeMaterial(int index)
    {
        
            // Resets massfactor to 1 and is called from Awake.
            massfactor = 1;
        
        

   
    }

    void skinMesh(Mesh mesh)
    {
        Mesh newDudMesh = mesh;
        GameObject boneObject = new GameObject();
        GameObject tempBone;
        GameObject tempBonePapa;
        List<Transform> tempTransformList = new List<Transform>();
        tempBonePapa = Instantiate(boneObject, Vector3.zero, Quaternion.identity); tempBonePapa.name = "boneParent";

        for (int i = 0; i < gp.Count - 1; i++)
        {
           tempBone = Instantiate(boneObject, gp.ElementAt(i), Quaternion.identity);
            tempBone.name = "bone_" + i;
            tempBone.transform.parent = tempBonePapa.transform;
            tempTransformList.Add(tempBone.transform);

        }
    }

}
