using UnityEngine;


/// <summary>
/// Builds a platform from box sections laid along local X. Their heights follow a sine wave whose
/// amplitude tapers to zero at both ends.
/// </summary>
public class Wave : MonoBehaviour 
{
	public GameObject SectionPrefab;

	public float Frequency = 1;
	public float Amplitude = 1;
	public float Scale = 1; 

	public float Length = 10;
	public int Divisions = 40;
	public float Width = 1;
	public float Thickness = 0.1f;

	float _length;
	int _divisions;
	float _deltaTime;

	float[] _vals;
	GameObject[] _sections;
	MeshCollider _collider;

	float _timeSinceStartup;

	void Awake()
	{
		QualitySettings.vSyncCount = 0;  // VSync must be disabled
		QualitySettings.maxQueuedFrames = 0;
		Application.targetFrameRate = 10000; // For the systems with more than 60fps
		// These settings apply to the whole application, not just this object.
		Application.runInBackground = true;

		_collider = gameObject.AddComponent<MeshCollider>();
	}

	void Start()
	{
		CheckUpdatedValues();
	}

	void FixedUpdate () 
	{
		CheckUpdatedValues ();
		GetTimeSinceStartup();

		var me = transform;
		var mypos = me.position;
		var myfw = me.up;
		var myrot = me.rotation;
		var mat = me.localToWorldMatrix;
	
		// Horizontal spacing between samples. For example, Length 10, Divisions 40 and Scale 1
		// give 0.25 units per step.
		var posDif = _deltaTime * Scale;

		var val = 0.0f;

		// Sample i is taken at offset i * _deltaTime, from 0 up to Length.
		for(int i=0; i<_vals.Length; i++)
		{
			_vals[i] = Function(val);
			val += _deltaTime;
		}

		float xFirst = 0.0f;
		float xSecond = 0.0f;


		// Section i-1 spans samples i-1 and i, so Divisions sections cover all Divisions+1
		// samples.
		for(int i=1; i<_vals.Length; i++)
		{
			xFirst = xSecond;
			xSecond += posDif;

			var ptFirst = new Vector3(xFirst, _vals[i-1], 0);
			var ptSecond = new Vector3(xSecond, _vals[i], 0);
			var ptDif = ptSecond - ptFirst;
			var ptHalf = ptFirst + (ptDif * 0.5f);

			// Measured before the points are transformed, so the length stays in this object's
			// local units, matching the sections' localScale as children.
			var magnitude = ptDif.magnitude;

			//Transform all the points into the tranform coordinate system
			ptFirst = mat.MultiplyPoint3x4 (ptFirst);
			ptSecond = mat.MultiplyPoint3x4 (ptSecond);
			ptHalf = mat.MultiplyPoint3x4 (ptHalf);

			// Z scale equals the segment length, so neighbouring sections meet end to end when the
			// prefab is one unit long on Z.
			_sections [i - 1].transform.localScale = new Vector3 (Width, Thickness, magnitude);

			var tf = _sections[i-1].transform;

			tf.position = ptHalf;
			// Points each section's Z axis along its segment, combined with the platform's
			// rotation.
			tf.rotation = myrot * Quaternion.LookRotation(ptDif,Vector3.up);
		}
	}
	/// <summary>
	/// Editor preview of the same curve. In edit mode no samples or sections are allocated, so
	/// Function is sampled directly.
	/// </summary>
	void OnDrawGizmos()
	{
		CheckUpdatedValues ();
		GetTimeSinceStartup();
		
		var me = transform;
		var mat = me.localToWorldMatrix;
		
		var posDif = _deltaTime * Scale;
		
		float xFirst = 0.0f;
		float xSecond = 0.0f;

		float offset = 0.0f;


		for(int i=1; i<_divisions; i++)
		{
			xFirst = xSecond;
			xSecond += posDif;

			var yFirst = Function(offset);
			var ySecond = Function(offset + _deltaTime);
			offset += _deltaTime;
			
			var ptFirst = new Vector3(xFirst, yFirst, 0);
			var ptSecond = new Vector3(xSecond, ySecond, 0);
			
			//Transform all the points into the tranform coordinate system
			ptFirst = mat.MultiplyPoint3x4 (ptFirst);
			ptSecond = mat.MultiplyPoint3x4 (ptSecond);

			Gizmos.DrawLine(ptFirst,ptSecond);
		}
	}

	float Function(float timeOffset)
	{
		// Height is sin((t + time) * Frequency) * Amplitude * sin(PI * t / Length). The envelope
		// is 0 at t = 0 and t = Length and peaks at Length / 2, e.g. t = 5 with Length 10 gives 1.
		return Mathf.Sin ((timeOffset + _timeSinceStartup) * Frequency) * Amplitude * Mathf.Sin(Mathf.InverseLerp(0.0f, Length, timeOffset) * Mathf.PI);
	}

	//Once the game is running, we don't want to update the timestamp - because the platform is being updated via RPCs and will always synch properly
	//We do however want to read time since startup in the editor - so we can update the positions of all platforms as they are frozen there
	void GetTimeSinceStartup()
	{
		if (Application.isPlaying == true) {
			_timeSinceStartup = Game_Marbles.time;
		}
	}

	void CheckUpdatedValues()
	{
		bool sizeChanged = false;

		//Do we need to update the divisions
		if ((_divisions != Divisions) && (Divisions > 0)) {
			// Non-positive Divisions values are ignored, and the last accepted count is kept.
			_divisions = Divisions;
			sizeChanged = true;
		}
		//Do we need to update the length
		if(_length != Length)
		{
			_length = Length;
			sizeChanged = true;
		}
				
		if (sizeChanged == true) {

			// Sample step along the wave. For example, Length 10 over 40 divisions gives 0.25.
			_deltaTime = _length / _divisions;
			
			//We shouldn't be changing our array size in the Editor
			if(Application.isPlaying == true)
			{
				// One more sample than sections, because each section needs both end points.
				_vals = new float[_divisions+1];
				
				ResizeSections ();
			}
		}
}

	void ResizeSections()
	{
		//If we don't have anything set up - make our first one
		if(_sections == null)
		{
			// The first call creates one section per division.
			_sections = new GameObject[_divisions];
			for (int i = 0; i < _divisions; i++) {
					_sections [i] = NewSection ();
			}
		}
		//If we need to make more, copy in our old ones, and make new ones where necessary
		else if (_sections.Length < _divisions) {
			
			var tempArr = new GameObject[_divisions];
			for(int i=0; i<_divisions; i++)
			{
				if(i<_sections.Length)
				{
					tempArr[i] = _sections[i];
					// Reactivates sections that an earlier shrink hid.
					tempArr[i].SetActive(true);
				}
				else
				{
					tempArr[i] = NewSection();
				}
			}
			_sections = tempArr;
		}
		//If we need less, just set the rest false
		else if (_sections.Length > _divisions) {
			// Shrinking only deactivates the extra sections. The array keeps its length so later
			// growth can reuse them.
			for(int i=0; i<_sections.Length; i++)
			{
				if(i>= _divisions)
					_sections[i].SetActive(false);
				else
					_sections[i].SetActive(true);
			}
		}
	}
	GameObject NewSection()
	{
		var newSection = GameObject.Instantiate (SectionPrefab);
		// Parented so sections move with the platform and render on its layer.
		newSection.transform.parent = transform;
		newSection.transform.localPosition = Vector3.zero;
		newSection.transform.localRotation = Quaternion.identity;
		newSection.transform.localScale = Vector3.one;
		newSection.layer = this.gameObject.layer;
		return newSection;
	}
}
