using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Draws one animated green zig-zag line from this object to each target point, then fades each
/// line out. Child objects are named by target index "0", "1", "2", ...
/// </summary>
public class trail_random : MonoBehaviour {
public Material mat;
	GameObject[] game;
	
	/// <summary>
	/// Builds three targets offset from this object's position, one GameObject slot per target.
	/// </summary>
	void Start1 () {
		SendLog.Log (Mathf.Abs(-10)+ "");

		Vector3 [] points = { transform.position + new Vector3 (120f, 100f, 0f), transform.position + new Vector3 (-100f, 100f, 0f), transform.position + new Vector3 (-50f, -50f, 0f)};
		game = new GameObject[points.Length];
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
		game = new GameObject[points.Count];
		if (points.Count > 0)
			StartCoroutine (line (Camera.main.WorldToScreenPoint (source.transform.position), points.ToArray ()));
	}
	/// <summary>
	/// Looks objects up by the index names set in line(), so it only removes the lines for the
	/// first three targets.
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
	/// Parallel arrays indexed by target. y holds the current x coordinate of the pen, x holds the
	/// next vertex index, and done is 1 while drawing, 0 when finished and 2 once fading.
	/// </summary>
	IEnumerator line( Vector3 pivot, Vector3[] points)
	{
		int[] x = new int [points.Length];
		int i = 0; float[] c = new float[points.Length];
		Vector3[] inter_main = new Vector3[points.Length];
		Vector3[] points_final = points;
		Vector3[] inter_3 = new Vector3[points.Length];
		LineRenderer[] my_line = new LineRenderer[points.Length];
		int[] done = new int[points.Length];
		int[] div_factor = new int[points.Length];
		int no = 0;
		float[] delta = new float[points.Length];
		float[] m = new float[points.Length];
		float[] y = new float[points.Length];

		while (i<points.Length) {
			done [i] = 1;
			c [i] = 1f;

			SendLog.Log ("points= "+points[i]+"points_final ="+points_final[i] );

			inter_main [i] = (pivot - points [i]);
			float delta_factor = inter_main [i].x;
			SendLog.Log ("delta_factor:="+delta_factor+"intermain:-"+inter_main[i]);
			// Step size grows with horizontal distance. |dx| of 5 gives 0.5, 50 gives 1, and 120
			// gives 1.2.
			if (Mathf.Abs (inter_main [i].x) < 10) {
				delta [i] = Mathf.Abs (inter_main [i].x) /10f;
				SendLog.Log ("oyaaaa less");
			} else if (Mathf.Abs (inter_main [i].x) >= 100f) {
				delta [i] = Mathf.Abs (inter_main [i].x) / 100f;
				SendLog.Log ("oyaaaa grater");
			} else {
				delta [i] = 1f;
				SendLog.Log ("oyaaaa normal");
			}

				
			no = 100;
			SendLog.Log ("no  is:-"+no);
	
			game [i] = new GameObject ();
			game [i].transform.name = i.ToString ();
			game [i].transform.localPosition = pivot;
			my_line [i] = game [i].AddComponent<LineRenderer> ();
			my_line [i].SetWidth (3f, 3f);
			my_line [i].renderer.material = mat;
			my_line [i].SetColors (new Color (0f, 1f, 0f, 1f), new Color (0f, 1f, 0f, 0.2f));
			my_line [i].SetVertexCount (1);
			my_line [i].SetPosition (0, pivot);
			x [i] = 1;
			// Slope from pivot to target. Straight-segment vertices are placed on this line.
			m [i] = ((pivot.y - points [i].y) / (pivot.x - points [i].x));
			y [i] = 0;
			// The pen moves toward negative x for targets left of the pivot, and toward positive x
			// otherwise. The same test repeats before every step.
			if (points [i].x < pivot.x) {
				SendLog.Log ("is negative" + i);
				y [i] = pivot.x - delta [i];
			} else {
				SendLog.Log ("is positive" + i);
				y [i] = pivot.x + delta [i];
			}
			// Spacing of zig-zags in vertices. A target offset by (120,100) has magnitude about
			// 156.2; with delta 1.2 that gives 156.2/24, so 6.
			div_factor [i] = (int)Mathf.Abs (inter_main [i].magnitude / (delta [i] * 20f));
			i++;
		}
		int x1 = 0;
		// At most 100 passes. Each pass adds one straight vertex per active line, plus a zig-zag
		// every div_factor vertices.
		while (x1<100) {
			for (int mid = 0; mid<points.Length; mid++)
			{
				if(done[mid]==1){
					if (points [mid].x < pivot.x) {
						y [mid] -= delta [mid];
						SendLog.Log ("is negative first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x[mid]+"and the delat is"+delta[mid]);
					} else {
						SendLog.Log ("is positive first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x[mid]+ "and the delta is"+delta[mid]);
						y [mid] += delta [mid];
					}
					inter_3 [mid] = new Vector3 ( y[mid] , (( y[mid] - pivot.x) * m [mid]) + pivot.y, 0f);
					
					
					// The vertex is kept while still short of the target. Otherwise the last
					// vertex snaps to the target and the line stops.
					if ((Mathf.Abs (points [mid].x) > Mathf.Abs (inter_3 [mid].x) || Mathf.Abs (points [mid].y) > Mathf.Abs (inter_3 [mid].y)) && Mathf.Abs (points [mid].magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && points [mid].magnitude > pivot.magnitude) {
						my_line [mid].SetVertexCount (x [mid] + 1);
						my_line [mid].SetPosition (x [mid], inter_3 [mid]);
						x [mid]++;
					
					} else if ((points [mid].x < inter_3 [mid].x || points [mid].y < inter_3 [mid].y) && (pivot.x > inter_3 [mid].x || pivot.y < inter_3 [mid].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (points [mid].magnitude) < Mathf.Abs (pivot.magnitude)) {
						
						
						SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
						my_line [mid].SetVertexCount (x [mid] + 1);
						my_line [mid].SetPosition (x [mid], inter_3 [mid]);
						x [mid]++;
					} else {
						
						SendLog.Log ("in else " + x [mid] + "of which line" + mid + "points" + points [mid]);
						SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
						my_line [mid].SetVertexCount (x [mid] + 1);
						my_line [mid].SetPosition (x [mid], points [mid]);
						x [mid] += 1;
						done [mid] = 0;
						// On to the next line: lines with a higher index still take this pass.
						continue;
					}
				}
			}				
			
				// Waits a frame on every fifth pass while any line is still drawing.
				if (System.Array.IndexOf (done, 1) >= 0 && x1 % 5 == 0) {
					yield return new WaitForSeconds (0);
				}
			for (int mid = 0;mid < points.Length; mid++) {
				// A zig-zag is only inserted while the line has fewer than 88 vertices (no is
				// 100).
				if (done [mid] == 1 && x [mid] % div_factor [mid] == 0 && x[mid]<no-12) {

						if (points [mid].x < pivot.x) {
							y [mid] -= delta [mid]*10f;
							SendLog.Log ("is negative first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
						} else {
							SendLog.Log ("is positive first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
							y [mid] += delta [mid]*10f;
						}
						SendLog.Log ("oyaaaaa");
						// Zig-zag shape: a jump of 10*delta and up 3, five half-delta steps up
						// 0.5, a jump of 10*delta and down 3, then five steps down 0.5. The net y
						// is 0 and x advances 25*delta.
						inter_3 [mid] = new Vector3 ( y[mid] , inter_3[mid].y+3f, inter_3[mid].z);
						my_line [mid].SetVertexCount (x [mid] + 1);
						if ((Mathf.Abs (points [mid].x -2f) > Mathf.Abs (inter_3 [mid].x) || Mathf.Abs (points [mid].y -2f) > Mathf.Abs (inter_3 [mid].y)) && Mathf.Abs (points [mid].magnitude -2f) > Mathf.Abs (inter_3 [mid].magnitude) && points [mid].magnitude > pivot.magnitude) {
							my_line [mid].SetPosition (x [mid], inter_3 [mid]);
							x [mid] += 1;
							
						} else if ((points [mid].x < inter_3 [mid].x || points [mid].y < inter_3 [mid].y) && (pivot.x > inter_3 [mid].x || pivot.y < inter_3 [mid].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (points [mid].magnitude) < Mathf.Abs (pivot.magnitude)) {
							SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
							my_line [mid].SetPosition (x [mid], inter_3 [mid]);
							x [mid] += 1;
						} else {

							SendLog.Log ("in else " + x [mid] + "of which line" + mid + "points" + points [mid]);
							my_line [mid].SetVertexCount (x [mid] + 1);
							my_line [mid].SetPosition (x [mid], points [mid]);
							x [mid] += 1;
							done [mid] = 0;
							continue;
						}
					
					// Five small steps. A break here only ends this inner loop, so a line finished
					// in it is passed over after it.
					for(int rep=0; rep<=4; rep++)
					{
							if (points [mid].x < pivot.x) {
								y [mid] -= delta [mid] / 2f;
								SendLog.Log ("is negative first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
							} else {
								y [mid] += delta [mid] / 2f;
								SendLog.Log ("is positive first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
							}
							inter_3 [mid] = new Vector3 ( y[mid] , inter_3[mid].y+0.5f, inter_3[mid].z);
							my_line[mid].SetVertexCount(x[mid]+1);
							if ((Mathf.Abs(points [mid].x-2f )>Mathf.Abs (inter_3[mid].x)  || Mathf.Abs (points [mid].y-2f ) > Mathf.Abs (inter_3 [mid].y)) &&  Mathf.Abs (points [mid].magnitude-2f) > Mathf.Abs (inter_3 [mid].magnitude) && points [mid].magnitude > pivot.magnitude) {
								my_line [mid].SetPosition (x [mid], inter_3[mid]);
								x [mid] += 1;
								
							} else if((points [mid].x < inter_3[mid].x|| points [mid].y < inter_3 [mid].y) &&( pivot.x > inter_3[mid].x||pivot.y <inter_3 [mid].y) &&Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (points [mid].magnitude) < Mathf.Abs (pivot.magnitude))
							{
								SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
								my_line [mid].SetPosition (x [mid], inter_3[mid]);
								x [mid] +=  1;		
							}
							else{
								
								SendLog.Log ("in else " + x [mid] + "of which line" + mid + "points" + points [mid]);
								my_line [mid].SetVertexCount (x [mid] + 1);
								my_line [mid].SetPosition (x [mid], points [mid]);
								x [mid] += 1;
								done [mid] = 0;
								break;
							}
					}
					if (done [mid] == 0)
						continue;
					if (points [mid].x < pivot.x) {
						SendLog.Log ("is negative first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
						y [mid] -= delta [mid] * 10f;
					} else {
						SendLog.Log ("is positive first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
						y [mid] += delta [mid] * 10f;
					}

					inter_3 [mid] = new Vector3 ( y[mid] , inter_3[mid].y-3f, inter_3[mid].z);
					my_line [mid].SetVertexCount (x [mid] + 1);
					if ((Mathf.Abs (points [mid].x-2f) > Mathf.Abs (inter_3 [mid].x)  || Mathf.Abs (points [mid].y-2f) > Mathf.Abs (inter_3 [mid].y)) && Mathf.Abs (points [mid].magnitude-2f) > Mathf.Abs (inter_3 [mid].magnitude)  && points [mid].magnitude > pivot.magnitude) {
						my_line [mid].SetPosition (x [mid], inter_3 [mid]);
						x [mid] += 1;
						
					} else if ((points [mid].x < inter_3 [mid].x || points [mid].y < inter_3 [mid].y) && (pivot.x > inter_3 [mid].x || pivot.y < inter_3 [mid].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (points [mid].magnitude) < Mathf.Abs (pivot.magnitude)) {
						SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
						my_line [mid].SetPosition (x [mid], inter_3 [mid]);
						x [mid] +=  1;
					} else {
						
						SendLog.Log ("in else " + x [mid] + "of which line" + mid + "points" + points [mid]);
						my_line [mid].SetVertexCount (x [mid] + 1);
						my_line [mid].SetPosition (x [mid], points [mid]);
						x [mid] += 1;
						done [mid] = 0;
						continue;
					}
					for(int rep=0; rep<=4; rep++)
					{
						if (points [mid].x < pivot.x) {
							y [mid] -= delta [mid] / 2f;
							SendLog.Log ("is negative first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
						} else {
							y [mid] += delta [mid] / 2f;
							SendLog.Log ("is positive first" + mid + "n the points is " + y [mid] + "n the value of x is:- " + x [mid]);
						}
						inter_3 [mid] = new Vector3 ( y[mid] , inter_3[mid].y-0.5f, inter_3[mid].z);
						SendLog.Log(x+"hhhhhh"+no);
						my_line[mid].SetVertexCount(x[mid]+1);
						if ((Mathf.Abs(points [mid].x-2f )>Mathf.Abs (inter_3[mid].x)  || Mathf.Abs (points [mid].y-2f ) > Mathf.Abs (inter_3 [mid].y)) &&  Mathf.Abs (points [mid].magnitude-2f) > Mathf.Abs (inter_3 [mid].magnitude) && points [mid].magnitude > pivot.magnitude) {
								SendLog.Log ("in if");
							my_line [mid].SetPosition (x [mid], inter_3[mid]);
							x [mid] += 1;
							
						} else if((points [mid].x < inter_3[mid].x|| Mathf.Abs(points [mid].y) < Mathf.Abs(inter_3 [mid].y)) &&( pivot.x > inter_3[mid].x||pivot.y <inter_3 [mid].y) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (pivot.magnitude) > Mathf.Abs (inter_3 [mid].magnitude) && Mathf.Abs (points [mid].magnitude) < Mathf.Abs (pivot.magnitude))
						{
							SendLog.Log (Mathf.Abs (points [mid].x) + ">" + Mathf.Abs (inter_3 [mid].x) + "yooooo" + Mathf.Abs (points [mid].y) + "> " + Mathf.Abs (inter_3 [mid].y) + "yyyyy" + Mathf.Abs (points [mid].magnitude) + "> " + Mathf.Abs (inter_3 [mid].magnitude));
							my_line [mid].SetPosition (x [mid], inter_3[mid]);
							x [mid] +=  1;		
						}
						else{
							
							SendLog.Log ("in else " + x [mid] + "of which line" + mid + "points" + points [mid]);
							my_line [mid].SetVertexCount (x [mid] + 1);
							my_line [mid].SetPosition (x [mid], points [mid]);
							x [mid] += 1;
							done [mid] = 0;
							break;
						}
					}
				}
			}
			x1++;
		}
		// Lines still drawing after 100 passes get a final vertex at their target.
		for (int mid=0; mid<points.Length; mid++) {
			if(my_line[mid]!=null)
			{
			if (done[mid]==1)
			{
				my_line[mid].SetVertexCount(x[mid]+1);
				my_line[mid].SetPosition(x[mid],points[mid]);
				done[mid]=0;
				
			}
			// c is always 1 here. Each finished line starts one fade and is marked 2.
			if (c[mid]>0)
			{
				if(done[mid]==0)
				{
					StartCoroutine(fade(my_line[mid],delta[mid]/1800f,1f));
						done[mid]=2;
					
				}
			}
			}
		}
		yield return 0;

	}
	
	/// <summary>
	/// Alpha drops from 1 by 0.03 a frame, to 0 after 34 frames.
	/// </summary>
	IEnumerator fade(LineRenderer my_line, float delta1, float c)
	{
		SendLog.Log("called once");	
		while (c>0)
		{
			c=Mathf.Clamp01(c-0.03f);
				my_line.SetColors(new Color(0f,1f,0f,c),new Color(0f,1f,0f,c));
			yield return null;
		}
		SendLog.Log("oya end ho gaya");
		yield return 0;
	}
}
