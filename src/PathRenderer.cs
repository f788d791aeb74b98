/*
 * Samples a route of map cells into world-space points, draws them with a CustomLineRenderer and
 * places an end marker at the final point. SetPath replaces the cell list with the current
 * location followed by the stack's cells, then renders at once. Setting the render flag instead
 * makes Update render once on the next frame. Render converts each cell through MapRenderer,
 * drawing straight runs between cells and a short quadratic Bezier at each turn. Init has to run
 * before any rendering, because it fetches the line renderer, the map renderer and the end marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Could be used to create lines connecting points for maps, reusable in other UI related things?
/// </summary>
public class PathRenderer : MonoBehaviour {
	CustomLineRenderer lineRenderer = null;
	MapRenderer mapRenderer = null;
    public GameObject lineEndObject = null;

	/// <summary>
	/// Render reads the cell after the first one, so this list needs at least two entries; the
	/// default pair lets it draw before any SetPath call.
	/// </summary>
	public List<MapCoordinate> mapCoordList = new List<MapCoordinate>{new MapCoordinate(0,0), new MapCoordinate(0,1)};
	/// <summary>
	/// In customMode Render does not rebuild this list, so points put here from outside are drawn
	/// as they are.
	/// </summary>
	public List<Vector3> coordList = new List<Vector3>();
	public float width = 75f;
	/// <summary>
	/// Each step between cells is sampled at fractions j/sectionCount of the step's world vector.
	/// </summary>
	public int sectionCount = 15;
	public bool render;
	public bool customMode;
	/// <summary>
	/// Passed to the line renderer's SetColor together with startColor and endColor on every Render
	/// and FadePath.
	/// </summary>
	private Vector3 pos;

	public Color startColor = new Color(1f, 1f, 1f, 0.5f);
	public Color endColor = Color.white;

	private float z = -100;

	public void Init() {
	    if (this.lineEndObject == null) {
	        // The marker is looked up as a child named LineEndObject only when none was assigned
	        // in the inspector.
	        this.lineEndObject = this.transform.Find("LineEndObject").gameObject;
	    }
	    
		this.lineRenderer = this.GetComponent<CustomLineRenderer>();
	    this.mapRenderer = GameObject.FindGameObjectWithTag("Map").GetComponent<MapRenderer>();
	}

	void Update() {
		if (this.render) {
			// The flag is cleared before rendering, so one set triggers exactly one Render.
			this.render = false;
			this.Render();
		}
	}

	public void SetPath(Stack<MapCoordinate> stack, MapCoordinate location) {
		// An empty stack returns early, so the previous path and its colours stay as they were.
		if (stack.Count <= 0) return;
		
		this.mapCoordList.Clear();
		// The location comes first, then the stack in enumeration order, which for a Stack is top
		// first, so the top entry becomes the step right after the location.
		this.mapCoordList.Add(location);		
		
        foreach (MapCoordinate coord in stack) {
			this.mapCoordList.Add(coord);
		}

	    // pos is updated before Render so that SetColor receives the new location.
	    this.pos = mapRenderer.ConvertToRealPosition(location);
	    this.Render();
	}

    // Hides the line
    public void DeactivatePath() {
        this.lineEndObject.SetActive(false);
        // Only the marker and this object's renderer are hidden; coordList is kept, so a later
        // Render can show the same path again.
        this.renderer.enabled = false;
    }

    /// <summary>
    /// Colours are only updated when location is one of the path's cells; for any other location
    /// nothing changes.
    /// </summary>
    public void FadePath(MapCoordinate location, Vector3 pos) {
        for (int i = 0; i < this.mapCoordList.Count; i++) {
            if (this.mapCoordList[i] == location) {
                this.pos = pos;
                this.lineRenderer.SetColor(this.startColor, this.endColor, this.pos);
                break;
            }
        }
    }

	private void Render() {
	    if (!this.customMode) {
	        this.coordList.Clear();

	        // curvature of the arrow
	        Vector3 curviness = Vector3.right;
	        bool usedCurviness = false;
	        
	        // Entries are true at both ends and at cells where the direction changes, false where
	        // the route passes straight through. Example: cells (0,0),(0,1),(0,2),(1,2) give
	        // [true,false,true,true].
	        List<bool> localStraightness = new List<bool>();
	        localStraightness.Add(true);

	        // first determine how to handle each mapcoord
	        for (int i = 1; i < this.mapCoordList.Count - 1; i++) {
	            MapCoordinate curDiff = new MapCoordinate(this.mapCoordList[i].x - this.mapCoordList[i - 1].x,
	                                                      this.mapCoordList[i].y - this.mapCoordList[i - 1].y);
	            MapCoordinate nextDiff = new MapCoordinate(this.mapCoordList[i + 1].x - this.mapCoordList[i].x,
	                                                       this.mapCoordList[i + 1].y - this.mapCoordList[i].y);
	            if (curDiff == nextDiff) {
	                localStraightness.Add(false);
	            }
	            else {
	                localStraightness.Add(true);
	            }
	        }

	        localStraightness.Add(true);
	        
	        // draw the line slightly in front of the map
	        this.z = this.mapRenderer.ConvertToRealPosition(this.mapCoordList[0]).z - 10;
	        for (int i = 0; i < this.mapCoordList.Count; i++) {
	            MapCoordinate coord = this.mapCoordList[i];
	            
	            // if it's the first one
	            if (i == 0) {
	                // The first cell draws only the middle of its step. With sectionCount 15, j
	                // runs from round(3.75)=4 to round(11.25)=11, so the points lie 4/15 to 11/15
	                // of the way toward the next cell.
	                MapCoordinate direction = new MapCoordinate(this.mapCoordList[i + 1].x - coord.x, this.mapCoordList[i + 1].y - coord.y);

	                // quarter to three quarters
	                for (int j = Mathf.RoundToInt(this.sectionCount*0.25f); j <= Mathf.RoundToInt(this.sectionCount*0.75f); j++) {
	                    Vector3 drawDirection = this.mapRenderer.ConvertToRealPosition(direction);
	                    Vector3 drawPosition = this.mapRenderer.ConvertToRealPosition(coord) + drawDirection * ((float)j / this.sectionCount);
	                    drawPosition.z = z;
	                    this.coordList.Add(drawPosition);
	                }
	                continue;
	            }

	            // For i of 1 or more this holds for every cell except the last one, which falls
	            // through to the else-if branch.
	            if (i-1 >= 0 && i+1 < this.mapCoordList.Count) {
	                MapCoordinate dir1 = new MapCoordinate(coord.x - this.mapCoordList[i - 1].x, coord.y - this.mapCoordList[i - 1].y);
	                MapCoordinate dir2 = new MapCoordinate(this.mapCoordList[i + 1].x - coord.x, this.mapCoordList[i + 1].y - coord.y);
	                 
	                // Test to see if this matches the direction previous, which means it's a straight line
	                if (dir1 != dir2) {
	                    //curvature
	                    Vector3 prevCoord = this.mapRenderer.ConvertToRealPosition(this.mapCoordList[i - 1]);
	                    Vector3 curveCoord = this.mapRenderer.ConvertToRealPosition(this.mapCoordList[i]);
	                    Vector3 nextCoord = this.mapRenderer.ConvertToRealPosition(this.mapCoordList[i + 1]);
	                    
	                    // At a turn, t runs over round(0.4*15)=6/15 to round(0.6*15)=9/15 of a
	                    // quadratic Bezier. The curve starts 0.6 of the way along the incoming
	                    // step from the previous cell, uses the turn cell as its control point and
	                    // ends 0.4 into the outgoing step.
	                    for (int j = Mathf.RoundToInt(this.sectionCount*0.4f); j <= Mathf.RoundToInt(this.sectionCount*0.6f); j++) {
	                        float t = (float)j / (float)this.sectionCount;
	                        // Quadratic Bezier curve.
	                        Vector3 drawPosition = (Mathf.Pow(1-t, 2) * (prevCoord + 0.6f * this.mapRenderer.ConvertToRealPosition(dir1)))
	                                               + (2*(1-t)*t*curveCoord)
	                                               + (Mathf.Pow(t, 2) * (curveCoord + 0.4f * this.mapRenderer.ConvertToRealPosition(dir2)));
	                        drawPosition.z = this.z;
	                        this.coordList.Add(drawPosition);
	                    }

	                    // direction
	                    Vector3 drawDirection = this.mapRenderer.ConvertToRealPosition(dir2);
	                    
	                    // If the next cell is also a turn or is the last cell, the outgoing run
	                    // stops at j=sectionCount-5 to leave room for what follows; otherwise it
	                    // runs from 4 to the full step.
	                    if (localStraightness[i + 1] == true) {
	                        for (int j = 5; j <= this.sectionCount - 5; j++) {
	                            Vector3 drawPosition = this.mapRenderer.ConvertToRealPosition(coord) + drawDirection * ((float)j / this.sectionCount);
	                            drawPosition.z = this.z;
	                            this.coordList.Add(drawPosition);
	                        }
	                    }
	                    else {
	                        for (int j = 4; j <= this.sectionCount; j++) {
	                            Vector3 drawPosition = this.mapRenderer.ConvertToRealPosition(coord) + drawDirection * ((float)j / this.sectionCount);
	                            drawPosition.z = this.z;
	                            this.coordList.Add(drawPosition);
	                        }
	                    }
	                }
	                else {
	                    // straight/no special handling
	                    int start = localStraightness[i - 1]? 4 : 1;
	                    int finish = localStraightness[i + 1]? this.sectionCount - 4: this.sectionCount;
	                    // A run is trimmed by 4 samples at each side that borders a turn or an end
	                    // cell. With 15 samples, a cell between two turns draws j 4..11, and one
	                    // between two straight cells draws 1..15.
	                    for (int j = start; j <= finish; j++) {
	                        Vector3 drawDirection = this.mapRenderer.ConvertToRealPosition(dir2);
	                        Vector3 drawPosition = this.mapRenderer.ConvertToRealPosition(coord) + drawDirection * ((float)j / this.sectionCount);
	                        drawPosition.z = this.z;
	                        this.coordList.Add(drawPosition);
	                    }
	                }
	            }
	            else if (i == this.mapCoordList.Count - 1) {
	                // final coordinate
	                for (int j = 1; j <= this.sectionCount; j++) {
	                    // The last cell adds sectionCount copies of its own position, so the final
	                    // point, which positions the end marker, lies exactly on that cell.
	                    Vector3 drawPosition = this.mapRenderer.ConvertToRealPosition(coord);
	                    drawPosition.z = this.z;
	                    this.coordList.Add(drawPosition);
	                }
	            }
	        }
	    }

	    // This runs in both modes, so coordList must not be empty here, because the end marker
	    // reads its last entry.
	    this.lineRenderer.SetVertexCount(this.coordList.Count);
	    for (int i = 0; i < this.coordList.Count; i++) {
	        this.lineRenderer.SetPosition(i, this.coordList[i]);
            // Every vertex gets the same width value.
            this.lineRenderer.SetWidth(i, width);
	    }
        this.lineRenderer.SetColor(this.startColor, this.endColor, this.pos);
        // The marker is placed 10 units further toward negative z than the last point, in front of
        // the line.
        this.lineEndObject.transform.position = this.coordList[this.coordList.Count-1] + new Vector3(0.0f, 0.0f, -10.0f);
        this.lineEndObject.SetActive(true);
        this.lineEndObject.renderer.enabled = true;
        this.renderer.enabled = true;
    }
}
