/*
 * Draws green zig-zag lines from a pivot to several targets with LineRenderers, growing them and
 * then fading them. ShowLightningEffect passes screen points of a source and its targets, and
 * Start1, which Unity does not call by itself, passes three fixed offsets; both refill
 * lineObjects. line gives each target a renderer and advances all of them for 100 passes, each
 * adding a straight step and sometimes a 12-vertex spike, until a step fails the distance tests
 * and the target closes the line. After the passes, open lines are closed at their target and
 * every line gets its own fade coroutine.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class trail_random : MonoBehaviour {
/// <summary>
/// Material set on every LineRenderer that line creates.
/// </summary>
public Material mat;
	/// <summary>
	/// Holds the latest call's GameObjects, one per target; each call replaces the array.
	/// </summary>
	GameObject[] lineObjects;
	
	void Start1 () {
		SendLog.Log (Mathf.Abs(-10)+ "");

		// With the pivot here, toPivot x is -120, 100 and 50, so delta is 1.2, 1 and 1, and
		// div_factor is 6, 7 and 3: lengths 156.2, 141.4 and 70.7 divided by 20 delta, truncated.
		Vector3 [] points = { transform.position + new Vector3 (120f, 100f, 0f), transform.position + new Vector3 (-100f, 100f, 0f), transform.position + new Vector3 (-50f, -50f, 0f)};
		lineObjects = new GameObject[points.Length];
		StartCoroutine (line (transform.position, points));
	}
	/// <summary>
	/// Draws one line from the source candy to each other target candy, in screen pixels through
	/// the main camera, the units line() steps in (in world units its zig-zag spacing comes out 0
	/// and divides by zero). The source itself is skipped: a line to its own position has 0/0 slope
	/// and step.
	/// </summary>
	public void ShowLightningEffect (GameObject source, GameObject[] targets) {
		List<Vector3> points = new List<Vector3> ();
		foreach (GameObject target in targets)
			if (target != source)
				points.Add (Camera.main.WorldToScreenPoint (target.transform.position));
		lineObjects = new GameObject[points.Count];
		// If every target is the source, lineObjects is left empty and no coroutine starts.
		if (points.Count > 0)
			StartCoroutine (line (Camera.main.WorldToScreenPoint (source.transform.position), points.ToArray ()));
	}
	/// <summary>
	/// Removes objects named 0, 1 and 2, the names line gives its first three lines;
	/// GameObject.Find returns an active object with that name wherever it came from.
	/// </summary>
	void destroy()
	{
		Destroy(GameObject.Find("1"));
		Destroy(GameObject.Find("2"));
		Destroy(GameObject.Find("0"));
	}
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Parallel arrays indexed by target. penX holds the current x coordinate of the pen,
	/// vertexIndex holds the next vertex index, and done is 1 while drawing, 0 when finished and 2
	/// once fading.
	/// </summary>
	IEnumerator line( Vector3 pivot, Vector3[] points)
	{
		int[] vertexIndex = new int [points.Length];
		int i = 0; float[] alpha = new float[points.Length];
		Vector3[] toPivot = new Vector3[points.Length];
		Vector3[] vertex = new Vector3[points.Length];
		LineRenderer[] my_line = new LineRenderer[points.Length];
		int[] done = new int[points.Length];
		// A spike is added whenever vertexIndex, after the straight step, is a multiple of this.
		int[] div_factor = new int[points.Length];
		// Caps only when a spike may start; straight steps and the closing vertex can take a line
		// past it.
		int vertexLimit = 0;
		float[] delta = new float[points.Length];
		float[] slope = new float[points.Length];
		float[] penX = new float[points.Length];

		while (i<points.Length) {
			done [i] = 1;
			alpha [i] = 1f;

			SendLog.Log ("points= "+points[i]);

			toPivot [i] = (pivot - points [i]);
			SendLog.Log ("delta_factor:="+toPivot [i].x+"intermain:-"+toPivot[i]);
			// Covering |dx| with straight steps alone takes 10 steps below 10, |dx| steps from 10
			// to 100 and 100 steps above: |dx| 5 gives delta 0.5, 50 gives 1, 250 gives 2.5.
			if (Mathf.Abs (toPivot [i].x) < 10) {
				delta [i] = Mathf.Abs (toPivot [i].x) /10f;
				SendLog.Log ("oyaaaa less");
			} else if (Mathf.Abs (toPivot [i].x) >= 100f) {
				delta [i] = Mathf.Abs (toPivot [i].x) / 100f;
				SendLog.Log ("oyaaaa grater");
			} else {
				delta [i] = 1f;
				SendLog.Log ("oyaaaa normal");
			}

				
			vertexLimit = 100;
			SendLog.Log ("no  is:-"+vertexLimit);
	
			// Each line lives on its own new GameObject at the pivot, and vertex 0 is the pivot
			// itself.
			lineObjects [i] = new GameObject ();
			lineObjects [i].transform.name = i.ToString ();
			lineObjects [i].transform.localPosition = pivot;
			my_line [i] = lineObjects [i].AddComponent<LineRenderer> ();
			my_line [i].SetWidth (3f, 3f);
			my_line [i].renderer.material = mat;
			// Opaque at the pivot end and 0.2 alpha at the target end, until fade sets one alpha
			// for both.
			my_line [i].SetColors (new Color (0f, 1f, 0f, 1f), new Color (0f, 1f, 0f, 0.2f));
			my_line [i].SetVertexCount (1);
			my_line [i].SetPosition (0, pivot);
			vertexIndex [i] = 1;
			// Float division: a target with exactly the pivot's x and another y gives an infinite
			// slope, not an exception. delta is then 0, the first vertex's y is 0 times infinity,
			// which is NaN, every test fails and the line goes straight from pivot to target.
			slope [i] = ((pivot.y - points [i].y) / (pivot.x - points [i].x));
			penX [i] = 0;
			// The pen moves toward negative x for targets left of the pivot, and toward positive x
			// otherwise. The same test repeats before every step.
			if (points [i].x < pivot.x) {
				SendLog.Log ("is negative" + i);
				// The pen starts one delta off the pivot and moves another before the first vertex
				// is placed, so that vertex is 2 delta from the pivot in x.
				penX [i] = pivot.x - delta [i];
			} else {
				SendLog.Log ("is positive" + i);
				penX [i] = pivot.x + delta [i];
			}
			// Example: a target 250 right of the pivot and level with it has length 250 over 2.5
			// times 20, so div_factor 5.
			div_factor [i] = (int)Mathf.Abs (toPivot [i].magnitude / (delta [i] * 20f));
			i++;
		}
		// Exactly 100 passes run, with no early exit once every line is done; finished lines are
		// skipped by their flag, and at most 20 passes wait a frame.
		int pass = 0;
		while (pass<100) {
			for (int lineIndex = 0; lineIndex<points.Length; lineIndex++)
			{
				if(done[lineIndex]==1){
					if (points [lineIndex].x < pivot.x) {
						penX [lineIndex] -= delta [lineIndex];
						SendLog.Log ("is negative first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex[lineIndex]+"and the delat is"+delta[lineIndex]);
					} else {
						SendLog.Log ("is positive first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex[lineIndex]+ "and the delta is"+delta[lineIndex]);
						penX [lineIndex] += delta [lineIndex];
					}
					// z is 0 here whatever the pivot's and target's z, and every magnitude tested
					// below includes z.
					vertex [lineIndex] = new Vector3 ( penX[lineIndex] , (( penX[lineIndex] - pivot.x) * slope [lineIndex]) + pivot.y, 0f);
					
					
					// Distances are from the coordinate origin, not along the line. With the
					// target farther from the origin than the pivot, drawing goes on while the
					// target's absolute x or y exceeds the vertex's and the target is longer than
					// the vertex. A target exactly as far from the origin as the pivot fails this
					// and the next test, so its line ends at the first step.
					if ((Mathf.Abs (points [lineIndex].x) > Mathf.Abs (vertex [lineIndex].x) || Mathf.Abs (points [lineIndex].y) > Mathf.Abs (vertex [lineIndex].y)) && Mathf.Abs (points [lineIndex].magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && points [lineIndex].magnitude > pivot.magnitude) {
						my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
						vertexIndex [lineIndex]++;
					
					} else if ((points [lineIndex].x < vertex [lineIndex].x || points [lineIndex].y < vertex [lineIndex].y) && (pivot.x > vertex [lineIndex].x || pivot.y < vertex [lineIndex].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (points [lineIndex].magnitude) < Mathf.Abs (pivot.magnitude)) {
						
						
						// Target nearer the origin than the pivot: drawing goes on while the
						// target's x or y is below the vertex's, the vertex's x is below the
						// pivot's or its y above, and the vertex is shorter than the pivot.
						SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
						my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
						vertexIndex [lineIndex]++;
					} else {
						
						// Neither test holds: the computed vertex is dropped, the target itself
						// becomes the last vertex and the line is marked finished.
						SendLog.Log ("in else " + vertexIndex [lineIndex] + "of which line" + lineIndex + "points" + points [lineIndex]);
						SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
						my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], points [lineIndex]);
						vertexIndex [lineIndex] += 1;
						done [lineIndex] = 0;
						// On to the next line: lines with a higher index still take this pass.
						continue;
					}
				}
			}				
			
				// Waits a frame on every fifth pass while any line is still drawing.
				if (System.Array.IndexOf (done, 1) >= 0 && pass % 5 == 0) {
					yield return new WaitForSeconds (0);
				}
			// Spike pass: four legs of 1, 5, 1 and 5 vertices, so 12 in all, and a spike started
			// below 88 leaves vertexIndex at most 99. The pen moves 25 delta in x and y ends where
			// it began, so the next straight step lands back on the line.
			for (int lineIndex = 0;lineIndex < points.Length; lineIndex++) {
				// A zig-zag is only inserted while the line has fewer than 88 vertices (vertexLimit is
				// 100).
				if (done [lineIndex] == 1 && vertexIndex [lineIndex] % div_factor [lineIndex] == 0 && vertexIndex[lineIndex]<vertexLimit-12) {

						// With div_factor 6 and no early end, spikes start at vertexIndex 6, 24,
						// 42, 60 and 78: each adds 12, then six straight passes reach the next
						// multiple of 6; at 96 the cap stops them.
						if (points [lineIndex].x < pivot.x) {
							penX [lineIndex] -= delta [lineIndex]*10f;
							SendLog.Log ("is negative first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
						} else {
							SendLog.Log ("is positive first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
							penX [lineIndex] += delta [lineIndex]*10f;
						}
						SendLog.Log ("oyaaaaa");
						// Up leg: 10 delta in x and 3 up in y, upward whichever way x runs.
						vertex [lineIndex] = new Vector3 ( penX[lineIndex] , vertex[lineIndex].y+3f, vertex[lineIndex].z);
						my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
						// Same tests as the straight step, except that the first branch subtracts
						// 2 from the target's coordinates and length, so for values above 2 a
						// spike stops 2 units sooner.
						if ((Mathf.Abs (points [lineIndex].x -2f) > Mathf.Abs (vertex [lineIndex].x) || Mathf.Abs (points [lineIndex].y -2f) > Mathf.Abs (vertex [lineIndex].y)) && Mathf.Abs (points [lineIndex].magnitude -2f) > Mathf.Abs (vertex [lineIndex].magnitude) && points [lineIndex].magnitude > pivot.magnitude) {
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
							vertexIndex [lineIndex] += 1;
							
						} else if ((points [lineIndex].x < vertex [lineIndex].x || points [lineIndex].y < vertex [lineIndex].y) && (pivot.x > vertex [lineIndex].x || pivot.y < vertex [lineIndex].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (points [lineIndex].magnitude) < Mathf.Abs (pivot.magnitude)) {
							SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
							vertexIndex [lineIndex] += 1;
						} else {

							SendLog.Log ("in else " + vertexIndex [lineIndex] + "of which line" + lineIndex + "points" + points [lineIndex]);
							my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], points [lineIndex]);
							vertexIndex [lineIndex] += 1;
							done [lineIndex] = 0;
							continue;
						}
					
					// Five small steps. A break here only ends this inner loop, so a line finished
					// in it is passed over after it.
					for(int rep=0; rep<=4; rep++)
					{
							if (points [lineIndex].x < pivot.x) {
								penX [lineIndex] -= delta [lineIndex] / 2f;
								SendLog.Log ("is negative first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
							} else {
								penX [lineIndex] += delta [lineIndex] / 2f;
								SendLog.Log ("is positive first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
							}
							// Five steps of delta/2 and 0.5 up: 2.5 delta and 2.5 up in all, so
							// the spike peaks 5.5 above its start.
							vertex [lineIndex] = new Vector3 ( penX[lineIndex] , vertex[lineIndex].y+0.5f, vertex[lineIndex].z);
							my_line[lineIndex].SetVertexCount(vertexIndex[lineIndex]+1);
							if ((Mathf.Abs(points [lineIndex].x-2f )>Mathf.Abs (vertex[lineIndex].x)  || Mathf.Abs (points [lineIndex].y-2f ) > Mathf.Abs (vertex [lineIndex].y)) &&  Mathf.Abs (points [lineIndex].magnitude-2f) > Mathf.Abs (vertex [lineIndex].magnitude) && points [lineIndex].magnitude > pivot.magnitude) {
								my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex[lineIndex]);
								vertexIndex [lineIndex] += 1;
								
							} else if((points [lineIndex].x < vertex[lineIndex].x|| points [lineIndex].y < vertex [lineIndex].y) &&( pivot.x > vertex[lineIndex].x||pivot.y <vertex [lineIndex].y) &&Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (points [lineIndex].magnitude) < Mathf.Abs (pivot.magnitude))
							{
								SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
								my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex[lineIndex]);
								vertexIndex [lineIndex] +=  1;		
							}
							else{
								
								SendLog.Log ("in else " + vertexIndex [lineIndex] + "of which line" + lineIndex + "points" + points [lineIndex]);
								my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
								my_line [lineIndex].SetPosition (vertexIndex [lineIndex], points [lineIndex]);
								vertexIndex [lineIndex] += 1;
								done [lineIndex] = 0;
								break;
							}
					}
					if (done [lineIndex] == 0)
						continue;
					if (points [lineIndex].x < pivot.x) {
						SendLog.Log ("is negative first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
						penX [lineIndex] -= delta [lineIndex] * 10f;
					} else {
						SendLog.Log ("is positive first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
						penX [lineIndex] += delta [lineIndex] * 10f;
					}

					vertex [lineIndex] = new Vector3 ( penX[lineIndex] , vertex[lineIndex].y-3f, vertex[lineIndex].z);
					my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
					if ((Mathf.Abs (points [lineIndex].x-2f) > Mathf.Abs (vertex [lineIndex].x)  || Mathf.Abs (points [lineIndex].y-2f) > Mathf.Abs (vertex [lineIndex].y)) && Mathf.Abs (points [lineIndex].magnitude-2f) > Mathf.Abs (vertex [lineIndex].magnitude)  && points [lineIndex].magnitude > pivot.magnitude) {
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
						vertexIndex [lineIndex] += 1;
						
					} else if ((points [lineIndex].x < vertex [lineIndex].x || points [lineIndex].y < vertex [lineIndex].y) && (pivot.x > vertex [lineIndex].x || pivot.y < vertex [lineIndex].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (points [lineIndex].magnitude) < Mathf.Abs (pivot.magnitude)) {
						SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex [lineIndex]);
						vertexIndex [lineIndex] +=  1;
					} else {
						
						SendLog.Log ("in else " + vertexIndex [lineIndex] + "of which line" + lineIndex + "points" + points [lineIndex]);
						my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
						my_line [lineIndex].SetPosition (vertexIndex [lineIndex], points [lineIndex]);
						vertexIndex [lineIndex] += 1;
						done [lineIndex] = 0;
						continue;
					}
					for(int rep=0; rep<=4; rep++)
					{
						if (points [lineIndex].x < pivot.x) {
							penX [lineIndex] -= delta [lineIndex] / 2f;
							SendLog.Log ("is negative first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
						} else {
							penX [lineIndex] += delta [lineIndex] / 2f;
							SendLog.Log ("is positive first" + lineIndex + "n the points is " + penX [lineIndex] + "n the value of x is:- " + vertexIndex [lineIndex]);
						}
						// The last five steps take y down 2.5 more, back to the spike's start
						// height.
						vertex [lineIndex] = new Vector3 ( penX[lineIndex] , vertex[lineIndex].y-0.5f, vertex[lineIndex].z);
						SendLog.Log(vertexIndex+"hhhhhh"+vertexLimit);
						my_line[lineIndex].SetVertexCount(vertexIndex[lineIndex]+1);
						if ((Mathf.Abs(points [lineIndex].x-2f )>Mathf.Abs (vertex[lineIndex].x)  || Mathf.Abs (points [lineIndex].y-2f ) > Mathf.Abs (vertex [lineIndex].y)) &&  Mathf.Abs (points [lineIndex].magnitude-2f) > Mathf.Abs (vertex [lineIndex].magnitude) && points [lineIndex].magnitude > pivot.magnitude) {
								SendLog.Log ("in if");
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex[lineIndex]);
							vertexIndex [lineIndex] += 1;
							
						} else if((points [lineIndex].x < vertex[lineIndex].x|| Mathf.Abs(points [lineIndex].y) < Mathf.Abs(vertex [lineIndex].y)) &&( pivot.x > vertex[lineIndex].x||pivot.y <vertex [lineIndex].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (vertex [lineIndex].magnitude) && Mathf.Abs (points [lineIndex].magnitude) < Mathf.Abs (pivot.magnitude))
						{
							SendLog.Log (Mathf.Abs (points [lineIndex].x) + ">" + Mathf.Abs (vertex [lineIndex].x) + "yooooo" + Mathf.Abs (points [lineIndex].y) + "> " + Mathf.Abs (vertex [lineIndex].y) + "yyyyy" + Mathf.Abs (points [lineIndex].magnitude) + "> " + Mathf.Abs (vertex [lineIndex].magnitude));
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], vertex[lineIndex]);
							vertexIndex [lineIndex] +=  1;		
						}
						else{
							
							SendLog.Log ("in else " + vertexIndex [lineIndex] + "of which line" + lineIndex + "points" + points [lineIndex]);
							my_line [lineIndex].SetVertexCount (vertexIndex [lineIndex] + 1);
							my_line [lineIndex].SetPosition (vertexIndex [lineIndex], points [lineIndex]);
							vertexIndex [lineIndex] += 1;
							done [lineIndex] = 0;
							break;
						}
					}
				}
			}
			pass++;
		}
		// Wrap-up after the passes: any line still drawing is closed straight to its target
		// without checks, then each line starts its fade.
		for (int lineIndex=0; lineIndex<points.Length; lineIndex++) {
			if(my_line[lineIndex]!=null)
			{
			if (done[lineIndex]==1)
			{
				my_line[lineIndex].SetVertexCount(vertexIndex[lineIndex]+1);
				my_line[lineIndex].SetPosition(vertexIndex[lineIndex],points[lineIndex]);
				done[lineIndex]=0;
				
			}
			// alpha is always 1 here. Each finished line starts one fade and is marked 2.
			if (alpha[lineIndex]>0)
			{
				if(done[lineIndex]==0)
				{
					// Fades start only after all 100 passes, so a line that finished early stays
					// at full alpha until the pass loop ends.
					StartCoroutine(fade(my_line[lineIndex],delta[lineIndex]/1800f,1f));
						done[lineIndex]=2;
					
				}
			}
			}
		}
		yield return 0;

	}
	
	/// <summary>
	/// Alpha drops from 1 by 0.03 a frame, to 0 after 34 frames.
	/// </summary>
	IEnumerator fade(LineRenderer my_line, float step, float alpha)
	{
		SendLog.Log("called once");	
		while (alpha>0)
		{
			alpha=Mathf.Clamp01(alpha-0.03f);
				// Both ends get the same alpha, so the 0.2 tail is gone from the first fade frame
				// on; the renderer and its GameObject stay in the scene at alpha 0.
				my_line.SetColors(new Color(0f,1f,0f,alpha),new Color(0f,1f,0f,alpha));
			yield return null;
		}
		SendLog.Log("oya end ho gaya");
		yield return 0;
	}
}
