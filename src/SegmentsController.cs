/*
 * Builds an endless upward path from pooled segments and fades their shared color. Each Update
 * places at most one segment when the path end nears the view, sets the background from
 * currentColor, then moves currentColor on, so the background trails by one frame. lastSegmentPos
 * and lastSegmentOut carry the path end between frames until RestartGame resets them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentsController : MonoBehaviour {

	/// <summary>
	/// Needs at least one entry, since colors are drawn from it by random index.
	/// </summary>
	public Color[] colors;
	public Color currentColor;
	public float colorChangeTime = 5.0f;
	public float colorChangeFactor = 2.0f;
	public Color loseColor = new Color(0.97f, 0.14f, 0.44f, 1.0f);
	/// <summary>
	/// Seconds since nextColor was chosen.
	/// </summary>
	private float colorTimer = 0.0f;
	private Color nextColor = Color.clear;

	public Segment[] segmentPrefabs;
	public int poolCellsPerSegment = 2;
	public List<Segment> segmentPool = new List<Segment>();
	public List<Segment> activedSegments = new List<Segment>();
	/// <summary>
	/// Local height of the newest segment; each new one goes 800 above it.
	/// </summary>
	private float lastSegmentPos;
	/// <summary>
	/// Exit side that the next segment's entry must meet.
	/// </summary>
	private WayPosition lastSegmentOut = WayPosition.MIDDLE;
	
	private PlayerController player;
	private GameObject gameController;
	
	void Awake (){
		this.player = GameObject.FindGameObjectWithTag(Tags.Player).GetComponent<PlayerController>();
		if (!this.player){
			Debug.LogError("Can't find player or player controller!");
		}

		this.InitSegmentPool();
		this.currentColor = this.colors[Random.Range(0, this.colors.Length)];
		this.nextColor = this.colors[Random.Range(0, this.colors.Length)];


		NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
	}

	void Update () {
		this.UpdateSegments();
		this.UpdateBackgroundColor();
		this.UpdateColor();
	}

	private void UpdateSegments(){
		float dist = 800.0f;
		Vector3 viewPos = Camera.main.transform.position;
		float orthographicSize = Camera.main.orthographicSize;
		// Returns while the next slot is more than four half-heights above the camera; e.g. last
		// 1600, controller 0, camera 0, size 500: 2400 > 2000.
		if (this.lastSegmentPos + dist + this.transform.position.y > viewPos.y + orthographicSize * 4){
			return;
		}

		while (true) {
			// Redraws until it picks an inactive pooled segment.
			Segment segment = this.segmentPool[Random.Range(0, this.segmentPool.Count)];
			if (!segment || segment.gameObject.activeInHierarchy){
				continue;
			}

			bool[] directionsChecked = new bool[4]{false, false, false, false};
			bool segmentDirectionsChecked = false;
			bool segmentFounded = false;

			// Tries the four placements in random order until one fits or all are tried.
			while (!segmentFounded && !segmentDirectionsChecked){
				int direction = Random.Range(0, 4);
				if (directionsChecked[direction]){
					segmentDirectionsChecked = directionsChecked[0] && directionsChecked[1] && directionsChecked[2] && directionsChecked[3];
					continue;
				}
				directionsChecked[direction] = true;
				switch (direction){
				case 0:
					if (this.lastSegmentOut == segment.outPosition){
						// Turning 180 about Y and Z flips the segment end to end without
						// mirroring, swapping entry and exit.
						segment.transform.Rotate(new Vector3(0.0f, 180.0f, 180.0f));
						this.lastSegmentOut = segment.inPosition;
						segmentFounded = true;
					}
					break;

				// Try rotate segment
				case 1:
				{
					// A Y turn mirrors sides, so the entry must mirror lastSegmentOut, or both
					// must be MIDDLE; e.g. after LEFT, entry RIGHT with exit MIDDLE fits, leaving
					// MIDDLE.
					if (this.lastSegmentOut == segment.inPosition && this.lastSegmentOut != WayPosition.MIDDLE){
						break;
					}
					if ((this.lastSegmentOut == WayPosition.MIDDLE && segment.inPosition != WayPosition.MIDDLE) || 
						(this.lastSegmentOut != WayPosition.MIDDLE && segment.inPosition == WayPosition.MIDDLE)){
						break;
					}
					segment.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
					if (segment.outPosition == WayPosition.MIDDLE){
						this.lastSegmentOut = WayPosition.MIDDLE;
					}
					else if (segment.outPosition == WayPosition.LEFT)
					{
						this.lastSegmentOut = WayPosition.RIGHT;
					}
					else if (segment.outPosition == WayPosition.RIGHT)
					{
						this.lastSegmentOut = WayPosition.LEFT;
					}
					segmentFounded = true;
					break;
				}

				// Try rotate segment
				case 2:
				{
					// A Z turn flips and mirrors, so the exit must mirror lastSegmentOut and the
					// mirrored entry becomes the new exit.
					if (this.lastSegmentOut == segment.outPosition && this.lastSegmentOut != WayPosition.MIDDLE){
						break;
					}
					if ((this.lastSegmentOut == WayPosition.MIDDLE && segment.outPosition != WayPosition.MIDDLE) || 
					    (this.lastSegmentOut != WayPosition.MIDDLE && segment.outPosition == WayPosition.MIDDLE)){
						break;
					}
					segment.transform.Rotate(new Vector3(0.0f, 0.0f, 180.0f));
					if (segment.inPosition == WayPosition.MIDDLE){
						this.lastSegmentOut = WayPosition.MIDDLE;
					}
					else if (segment.inPosition == WayPosition.LEFT)
					{
						this.lastSegmentOut = WayPosition.RIGHT;
					}
					else if (segment.inPosition == WayPosition.RIGHT)
					{
						this.lastSegmentOut = WayPosition.LEFT;
					}

					segmentFounded = true;
					break;
				}

				// Check default variant
				case 3:
					// Unrotated, the entry must equal the previous exit.
					if (this.lastSegmentOut == segment.inPosition){
						this.lastSegmentOut = segment.outPosition;
						segmentFounded = true;
						break;
					}
					break;
				}
			}
			// No fit means nothing is placed this frame; the next frame draws again.
			if (!segmentFounded){
				break;
			}

			segment.gameObject.SetActive(true);

			// Set segment's position
			segment.transform.localPosition = new Vector3(0.0f, this.lastSegmentPos + dist, 0.0f);
			this.activedSegments.Add(segment);
			this.lastSegmentPos += dist;

			// Drops segments two half-heights below the camera; i-- stops the shifted element from
			// being skipped.
			for (int i = 0; i < this.activedSegments.Count; i++) {
				Segment s = this.activedSegments[i];
				if (s.transform.localPosition.y < viewPos.y - orthographicSize * 2){
					s.gameObject.SetActive(false);
					// Rotate is relative, so reused segments must restart from identity.
					s.transform.rotation = Quaternion.identity;
					this.activedSegments.Remove(s);
					i--;
				}
			}
			break;
		}
	}

	private void UpdateColor(){
		if (!this.player.alive){
			if (this.currentColor != this.loseColor){
				// Factor deltaTime * 5 closes about 8% of the gap per frame at 60 fps.
				float newR = Mathf.Lerp(this.currentColor.r, this.loseColor.r, Time.deltaTime * 5.0f);
				float newG = Mathf.Lerp(this.currentColor.g, this.loseColor.g, Time.deltaTime * 5.0f);
				float newB = Mathf.Lerp(this.currentColor.b, this.loseColor.b, Time.deltaTime * 5.0f);
				this.currentColor = new Color(newR, newG, newB, 1.0f);
			}
			return;
		}
		// The new target may equal the current one.
		if (this.colorTimer >= this.colorChangeTime){
			this.nextColor = this.colors[UnityEngine.Random.Range(0, this.colors.Length)];
			this.colorTimer = 0.0f;
		}
		this.colorTimer += Time.deltaTime;
		// E.g. factor 2 at 60 fps moves about 3% of the way each frame.
		this.currentColor = Color.Lerp(this.currentColor, this.nextColor, Time.deltaTime * this.colorChangeFactor);
	}

	private void UpdateBackgroundColor(){
		// E.g. (1, 0.5, 0) becomes (0.2, 0.1, 0).
		Camera.main.backgroundColor = new Color(this.currentColor.r / 5.0f, this.currentColor.g / 5.0f, this.currentColor.b / 5.0f, 1.0f);
	}

	private void InitSegmentPool(){
		// E.g. 5 prefabs with 2 cells each give 10 inactive children.
		for (int i = 0; i < this.segmentPrefabs.Length; i++) {
			for (int j = 0; j < this.poolCellsPerSegment; j++){
				Segment segment = (Segment)Instantiate(this.segmentPrefabs[i], Vector3.zero, Quaternion.identity);
				if (!segment){
					Debug.LogError("Can not create segment!");
				}
				segment.transform.parent = this.transform;
				segment.gameObject.SetActive(false);
				this.segmentPool.Add(segment);
			}
		}
	}

	/// <summary>
	/// After reset, the next segment goes at height 800 with a MIDDLE entry.
	/// </summary>
	private void RestartGame(){
		this.lastSegmentPos = 0.0f;
		this.lastSegmentOut = WayPosition.MIDDLE;
		int count = this.activedSegments.Count;
		for (int i = 0; i < count; i++) {
			Segment s = this.activedSegments[i];
			s.transform.rotation = Quaternion.identity;
			s.gameObject.SetActive(false);
		}
		this.activedSegments.Clear();
	}
}
