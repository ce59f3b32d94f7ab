using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class Liner : MonoBehaviour {
    public float gpDistance = .3f; //abstand
    public float pointScale = .5f; // Größe der Linien

    public float tank = 100; // Tank Größe Prozent (0-100)
    [HideInInspector]
    public float maxTank;
    public float maxObjects = 5; //● Maximale Anzahl etwas zu zeichnen
    [HideInInspector]
    public float objects; //aktuelle Anzahl gezeichneter Objekte

    public bool drawing;
    private bool drawable = false;
    private int tempDotCount; //● Anzahl bis jetzt gezeichneter Punkte
    public float massfactor = 1f; //● Masse
    public PhysicsMaterial2D[] physicmaterial = new PhysicsMaterial2D[3]; //wird verändert um das Material zu "ändern" Physik unter Eigenschaften
    [HideInInspector]
    public GameObject dot; //Punkteobjekt
    private GameObject tempDot; //aktuelles Punkteobjekt
    [HideInInspector]
    public GameObject parent; //Objekt für aufgezeichnetes Objekt
    private GameObject tempParent; //aktuelles Objekt für aufgezeichnetes Objekt
    [HideInInspector]
    public GameObject startendDebug; //Debug 1
    [HideInInspector]
    public GameObject sideDebug1; //Debug 2
    [HideInInspector]
    public GameObject sideDebug2; //Debug 3
    public int physicIndex;
    [HideInInspector]
    public GameObject tankOBJ;
    [HideInInspector]
    public GameObject mat1OBJ;
    [HideInInspector]
    public GameObject mat2OBJ;
    [HideInInspector]
    public GameObject mat3OBJ;

    private Vector3 mousePosition; // Mausposition im Game
    private Vector2 screenPoint; //Game- -zu Vector2

    public List<Vector3> gp = new List<Vector3>();


    private Color matcolor = Color.cyan;

    private List<Vector3> rechts = new List<Vector3>();
    private List<Vector3> links = new List<Vector3>();

    private List<Vector3> allverts = new List<Vector3>();
    private List<Vector2> alluvs = new List<Vector2>();
    private List<int> alltris = new List<int>();
    private List<Vector2> colliderPoints = new List<Vector2>();
    private List<Vector2> rechtsTemp = new List<Vector2>();

    private List<Vector2> preCollider = new List<Vector2>();
    private List<Vector2> preColliderR = new List<Vector2>();

    private Vector3[] verts = new Vector3[3];
    private Vector2[] uvs =
    {
        new Vector2(0,0),
        new Vector2(0,1),
        new Vector2(1,1)
    };
    private int[] tris =
    {
        0, 1, 2
    };


    void Awake()
    {
        // maxTank keeps the starting amount, which resetTank and the fill ratio use later.
        maxTank = tank;
        updateStats();
        updateTank(0f);
        if (!Buttons.repeating)
        {
            changeMaterial(0);
        } 
        
    }

    // Update is called once per frame
    void Update() {

        if (Input.GetKeyDown(KeyCode.P)) { Debug.Break(); } //zum (debuggen) pausieren mit "p"
        mousePosition = Input.mousePosition;
        screenPoint = Camera.main.ScreenToWorldPoint(mousePosition);

        if (screenPoint.x <= 22 && screenPoint.x >= -22 &&
    screenPoint.y <= 15 && screenPoint.y >= -9.5) // Bedingung um die Zeichenfläche zu begrenzen
        {
            drawable = true;
        }
        else
        {
            drawable = false;
        }

        Collider2D col = Physics2D.OverlapCircle(screenPoint, 0.05f);


        // A stroke may start only on a free spot inside the area, with ink left, and while fewer
        // than maxObjects have been drawn. With maxObjects 5, objects must be 4 or less.
        if (Input.GetMouseButtonDown(0) && !drawing && tank != 0 && drawable && objects <= maxObjects -1 &&!col) // Wenn Linke Maustaste gedrückt wird und !Zeichnung gerade, Tank nicht leer und Ausserhalb der Menu-Zeichenfläche und die Objektanzahl sich nicht der maximale nähert, dann starte Zeichnung
        {
            startDrawing();

        }
        else if (Input.GetMouseButtonUp(0) || Input.touchCount > 1)// Wenn Linke Maustaste losgelassen werden, beende Zeichnung
        {
            if (drawing)
            {
                endDrawing();
            }
        }

        if (drawing) {

            // Once two points exist, the probe moves ahead of the stroke: 1.2 times the last
            // segment past the last point. For example, points (0,0) then (1,0) put the probe at
            // (2.2,0), so the stroke stops before it runs into an existing collider.
            if (tempDotCount >= 2) //festhalten/herunterziehen-Bug: sicherstellen, dass die menge an Objekten an Positionen im gp mindestens bei 3 sind, ansonsten übernehmen collider messungen mit Vektor3
            {
                Vector2 val1 = new Vector2(gp.Last().x, gp.Last().y);
                Vector2 val2 = new Vector2(gp.ElementAt(gp.Count - 2).x, gp.ElementAt(gp.Count - 2).y);
                Vector2 val3 = ((val1 - val2) * 1.2f) + val1;

                col = Physics2D.OverlapCircle(val3, 0.05f);
            }

            // The stroke ends when the ink runs out, the cursor leaves the area, or the cursor or
            // probe overlaps a collider.
            if (tank <= 0 || !drawable || col) // Wenn Tank leer ODER Ausserhalb der Menu-Zeichenfläche ODER Kollision, beende Zeichnung
            {
                endDrawing();
            }
            else if ((gp.Last() - new Vector3(screenPoint.x, screenPoint.y, 0f)).magnitude > gpDistance && tank != 0) // Berechung der Bedingung für einen neuen Punkt, bzw Linie.
            {
                newPointAt(new Vector3(screenPoint.x, screenPoint.y, 0f)); // Bedingung erfolgt neuer Punkt und er wird an *tempParent* gehängt.
             }
        }
    }

        private void newPointAt(Vector3 vec3) //Linienerzeugung im Prozess
    {
        gp.Add(vec3);
        // Each point costs pointScale ink: with tank 100 and pointScale 0.5 a stroke holds at most
        // 200 points.
        updateTank(-1);
        tempDotCount = gp.Count;

        if (tempDotCount == 1)
        {
            // The first point becomes a single vertex relative to the spawned object; tempParent
            // was spawned at this same point, so the vertex is zero.
            Vector3 v_temp1 = gp.First() - tempParent.transform.position;

            allverts.Add(v_temp1);
            alluvs.Add(new Vector2(v_temp1.x, v_temp1.y));
            colliderPoints.Add(new Vector2(v_temp1.x, v_temp1.y));

            meshingLine();


        }
        else
        {
            Vector3 tdc = gp.ElementAt(tempDotCount - 2); //vorletztes AngabeElement
            Vector3 tdc1 = gp.ElementAt(tempDotCount - 1); //letztes AngabeElement

            // Crossing the stroke direction with +Z gives the left perpendicular, and +Z crossed
            // with the direction gives the right one. Each is scaled to pointScale, so the strip
            // is 2 * pointScale wide, 1.0 with the default 0.5.
            Vector3 linksTemp = ((Vector3.Cross(tdc1 - tdc, new Vector3(0, 0, 1))).normalized * pointScale) + tdc1 - tempParent.transform.position; //(R)ichtung vom alten zum neuem Element Multipliziert mit pointScale dann wird die Position des alten Punktes abgezogen
            Vector3 rechtsPoint = ((Vector3.Cross(new Vector3(0, 0, 1), tdc1 - tdc)).normalized * pointScale) + tdc1 - tempParent.transform.position;

            linksTemp.z = 0;
            rechtsPoint.z = 0;


            allverts.Add(linksTemp); //liste mit Vertexe im Punkte-Raum
            allverts.Add(rechtsPoint);

            alluvs.Add(new Vector2(linksTemp.x, linksTemp.y)); //liste mit UVs
            alluvs.Add(new Vector2(rechtsPoint.x, rechtsPoint.y));

            colliderPoints.Add(new Vector2(linksTemp.x, linksTemp.y)); //hier erfolgt die halbe liste für die Colliders im Punkte-Raum
            // The right edge is kept apart and reversed before it is appended, so the collider
            // path runs down the left side and back up the right side without crossing itself.
            rechtsTemp.Add(new Vector2(rechtsPoint.x, rechtsPoint.y));//wird gespeichert um später im korrekten uhrzeigersinn dem Collider die Punkte zu zuordnen

            preCollider.Clear();
            preColliderR.Clear();

            preCollider.AddRange(colliderPoints);
            preColliderR.AddRange(rechtsTemp);

            preColliderR.Reverse();

            preCollider.AddRange(preColliderR);

            if (tempParent.GetComponent<PolygonCollider2D>() == null) // Collider an ein Objekt hängen wenns noch keinen hat
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }
            tempParent.GetComponent<PolygonCollider2D>().points = preCollider.ToArray(); // wandassle Liste in Array + mit Punkten versehen - für  Live Update

            // With two points the vertices are the start vertex (0) plus the first left/right pair
            // (1, 2), so one triangle closes the start cap.
            if (tempDotCount == 2)
            {
                alltris.Add(2);
                alltris.Add(1);
                alltris.Add(0);
            }
            else
            {


                // Each new left/right pair forms a quad with the previous pair, here split into
                // two triangles. With 7 vertices the indices are 3,4,6 and 6,5,3.
                alltris.Add(allverts.Count - 4); // trianguliere von beiden zuletzt hinzugefügten Punkten bis zu den Zweit zuletzt hinzugefügten Punkten

                alltris.Add(allverts.Count - 3);
                alltris.Add(allverts.Count - 1);

                alltris.Add(allverts.Count - 1);
                alltris.Add(allverts.Count - 2);
                alltris.Add(allverts.Count - 4);
            }

            meshingLine();
        }
    }

    private void startDrawing()
    {
        drawing = true;

        tempParent = Instantiate(parent, new Vector3(screenPoint.x, screenPoint.y, 0), Quaternion.identity); //Spawn nextes Objekt aufm Punkt (= Linie), welcher momentan angeklickt wird

        newPointAt(new Vector3(screenPoint.x, screenPoint.y, 0)); //erstelle ersten Punkt aufm ersten Objekt auf dem Mauszeiger


        SendMessage("clearText", SendMessageOptions.DontRequireReceiver);
        levelData lv = FindObjectOfType<levelData>(); //von levelData die var. playing abfragen
        lv.playing = true; // setze playing auf true
    }

    private void endDrawing()
    {
        // The ink refills after every stroke, so the limit is per stroke, not per level.
        resetTank(); 
        SendMessage("showMoveText", SendMessageOptions.DontRequireReceiver);

        float distance = (gp.First() - gp.Last()).magnitude;

        // A click without a drag leaves only one point and no strip. It falls as a circle, is not
        // counted as an object, and is destroyed after one second.
        if (tempDotCount == 1)
        {
            tempParent.AddComponent<CircleCollider2D>();
            tempParent.GetComponent<Rigidbody2D>().isKinematic = false;
            drawing = false;
            tempDotCount = 0;

            Destroy(tempParent, 1);//Objekt nach 1 Sekunden wieder zerstaueren, wenn Linie nicht groß genug ist

            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();

        }
        else if (distance < .5f && tempDotCount > 2) //LineCollider
        {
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

            rechtsTemp.Reverse(); //Umgedreht hinzufügen, aus dem Grund das alle Punkte im uhrzeigersinn gesetzt werden müssen, um lauffähig zu sein.
            // Vertices 2 and 1 are the first right and left vertices; adding them closes
            // the outline back at the start.
            rechtsTemp.Add(allverts.ElementAt(2));
            rechtsTemp.Add(allverts.ElementAt(1));

            colliderPoints.AddRange(rechtsTemp);

            if (tempParent.GetComponent<PolygonCollider2D>() == null) //wenn noch kein Collider an dem Objekt hängt, hänge einen an
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }
            tempParent.GetComponent<PolygonCollider2D>().points = colliderPoints.ToArray();
            tempParent.GetComponent<PolygonCollider2D>().sharedMaterial = physicmaterial[physicIndex];


            objects += 1;
            updateStats();


            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();
        }
        else
        {
            // An open stroke gets an end cap vertex at the cursor and one triangle to the last
            // pair.
            Vector3 vtemp = new Vector3(screenPoint.x, screenPoint.y, 0) - tempParent.transform.position;


            allverts.Add(vtemp);
            alluvs.Add(new Vector2(vtemp.x, vtemp.y));
            colliderPoints.Add(new Vector2(vtemp.x, vtemp.y));

            alltris.Add(allverts.Count - 3);
            alltris.Add(allverts.Count - 2);
            alltris.Add(allverts.Count - 1);

            meshingLine();


            tempParent.GetComponent<Rigidbody2D>().isKinematic = false;
            drawing = false;
            tempDotCount = 0;

            rechtsTemp.Reverse();

            colliderPoints.AddRange(rechtsTemp);

            if (tempParent.GetComponent<PolygonCollider2D>() == null)
            {
                tempParent.AddComponent<PolygonCollider2D>();
            }
            tempParent.GetComponent<PolygonCollider2D>().points = colliderPoints.ToArray();
            tempParent.GetComponent<PolygonCollider2D>().sharedMaterial = physicmaterial[physicIndex];


            objects += 1;
            updateStats();

            gp.Clear();
            allverts.Clear();
            alluvs.Clear();
            alltris.Clear();
            rechts.Clear();
            links.Clear();
            rechtsTemp.Clear();
            colliderPoints.Clear();
        }

        // Auto mass is turned off before the scaling, so mass becomes the Rigidbody2D's current
        // mass times the material factor (0.7, 1 or 4).
        tempParent.GetComponent<Rigidbody2D>().useAutoMass = false;
        tempParent.GetComponent<Rigidbody2D>().mass *= massfactor;
        // The finished shape moves to "groundLayer"; endDrawing always runs this, even for a
        // single click.
        tempParent.gameObject.layer = LayerMask.NameToLayer("groundLayer");

        levelData lv = FindObjectOfType<levelData>();
        lv.objectsLevel = objects;
    }


    void updateTank(float amount) {
        // Amounts are counted in points and scaled by pointScale, so wider lines use ink faster.
        tank += amount * pointScale;
        GameObject.Find("_tank").transform.GetComponent<Image>().fillAmount = tank / maxTank;
    }

    void resetTank() {
        tank = maxTank;
        GameObject.Find("_tank").transform.GetComponent<Image>().fillAmount = tank / maxTank;
    }


    public void updateStats()
    {
        (GameObject.Find("_objects").transform.GetComponent<Text>()).text = objects + "/" + maxObjects;

        // The counter turns red only when objects equals maxObjects exactly.
        if (objects == maxObjects)
        {
            (GameObject.Find("_objectsImage").transform.GetComponent<Image>()).color = Color.red;
            (GameObject.Find("_objects").transform.GetComponent<Text>()).color = Color.red;
        }
        else
        {
            (GameObject.Find("_objectsImage").transform.GetComponent<Image>()).color = Color.white;
            (GameObject.Find("_objects").transform.GetComponent<Text>()).color = Color.white;
        }
    }

    void changePointScale() {
    }

    /// <summary>
    /// The stroke's mesh is rebuilt from the whole lists on each added point, so the shape shows up
    /// live while drawing.
    /// </summary>
    void meshingLine()
    {
        verts = allverts.ToArray();
        uvs = alluvs.ToArray();
        tris = alltris.ToArray();

        Mesh mesh = tempDotCount == 1 ? new Mesh() : tempParent.GetComponent<SkinnedMeshRenderer>().sharedMesh;
        // The mesh is assigned before it is filled; the vertices must be set before the triangles
        // that point at them.
        tempParent.GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh;

        mesh.Clear();
        mesh.vertices = verts;
        mesh.uv = uvs;
        mesh.triangles = tris;

        //hier wird nur die Texturzuordnung difiniert und Glühen definiert -> Färberei

        Color finalColor = matcolor * Mathf.LinearToGammaSpace(1);

        tempParent.GetComponent<Renderer>().material.SetColor("_EmissionColor", finalColor);

    }

    /// <summary>
    /// The index chooses the mass factor, the colour taken from the first child of the button, and
    /// the physics material used in endDrawing. Indices other than 0 to 2 keep the old factor and
    /// colour but still set physicIndex.
    /// </summary>
    public void changeMaterial(int index) {
        switch (index)
        {
            case 0:
                //Physic mat still
                massfactor = 1;
                matcolor = (mat1OBJ.transform.GetChild(0).GetComponent<Image>().color);
                break;
            case 1:
                massfactor = 0.7f;
                matcolor = (mat2OBJ.transform.GetChild(0).GetComponent<Image>().color);
                break;
            case 2:
                massfactor = 4f;
                matcolor = (mat3OBJ.transform.GetChild(0).GetComponent<Image>().color);
                break;
        }
        // The last choice is stored in Buttons.lastColorInt; Awake resets to material 0 only when
        // Buttons.repeating is false.
        Buttons.lastColorInt = index;
        physicIndex = index;
        tankOBJ.GetComponent<Image>().color = matcolor;
    }

    void skinMesh(Mesh mesh) {
        Mesh gpmesh = mesh;
        GameObject empty = new GameObject();

        GameObject boneTemp;
        GameObject boneTempParent;

        List<Transform> bones = new List<Transform>();

        boneTempParent = Instantiate(empty, Vector3.zero, Quaternion.identity);
        boneTempParent.name = "boneParent";

        // One bone is made for each point except the last, placed at that point's world position.
        for (int i = 0; i < gp.Count - 1; i++)
        {
            boneTemp = Instantiate(empty, gp.ElementAt(i), Quaternion.identity);
            boneTemp.name = "bone_" + i;
            boneTemp.transform.parent = boneTempParent.transform;
            bones.Add(boneTemp.transform);
        }
    }
}
