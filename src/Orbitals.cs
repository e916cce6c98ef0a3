/*
 * Builds point clouds of orbital wave functions and shows them through the object's particle
 * system. Start loads cloud settings from the orbitalData XML asset, samples each cloud once with
 * CalculateCloud and stores it in the clouds dictionary under its myShell; only then is
 * shellsAreReady set. CalculateCloud walks a cubic grid, evaluates CalculateWave and keeps random
 * nearby points as Specks holding world positions and the signed wave value. DrawCloud turns one
 * shell's specks into particles, filtered by threshold, the cross-section flags and the shared
 * _alpha. The TransitionToShell and FadeCurrentShell coroutines call DrawCloud each frame to
 * animate changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class Orbitals : MonoBehaviour {
	/// <summary>
	/// Members are keyed by shell number and orbital label; none draws nothing and has no case in
	/// CalculateWave, so its wave is 0.
	/// </summary>
	public enum ShowShell{
		s1, s2, p2x, p2y, p2z, s3, p3x, p3y, p3z, d3xy, d3xz, d3yz, d3x2y2, d3z2, s4, p4x, p4y, p4z, d4xy, d4xz, d4yz, d4x2y2, d4z2, f4x, f4y, f4z, f4z_y, f4z_x, f4x_y, f4xyz, s5, p5x, p5y, p5z, d5xy, d5xz, d5yz, d5x2y2, d5z2, f5x, f5y, f5z, f5z_y, f5z_x, f5x_y, f5xyz, s6, p6x, p6y, p6z, d6xy, d6xz, d6yz, d6x2y2, d6z2, s7, p7x, p7y, p7z, none
	}
	/// <summary>
	/// Until this turns true, clouds may lack the shell asked for, and ShowCloud, DrawCloud and
	/// RecalculateCurrentCloud then only print a message.
	/// </summary>
	public bool shellsAreReady {get;set;}
	private float _particleSize = 0.1f;
	/// <summary>
	/// Read two ways: DrawCloud treats it as a fraction of the cloud's peak density, while
	/// CalculateCloud compares raw sample density against it; Start sets it to 0 before sampling.
	/// </summary>
	private float _threshold = 0.1f;
	public TextAsset orbitalData;
	private bool _crossSectionX = false;
	private bool _crossSectionY = false;
	private bool _crossSectionZ = false;

	public float particleSize{
		get{ return _particleSize;}
		set{ _particleSize = value; }
	}
	public float threshold{
		get{ return _threshold;}
		set{ _threshold = value; }
	}
	/// <summary>
	/// The three cross-section flags are exclusive: turning one on clears the other two, and any
	/// real change redraws the current shell at once, while setting the same value does nothing.
	/// </summary>
	public bool crossSectionX{
		get{ return _crossSectionX;}
		set{ if(value != this.crossSectionX){
				_crossSectionX = value;
				if (_crossSectionX){
					_crossSectionY = false;
					_crossSectionZ = false;
				}
				DrawCurrentCloud(); 
			}
		  }
	}
	public bool crossSectionY{
		get{ return _crossSectionY;}
		set{ if(value != this.crossSectionY){ 
				_crossSectionY = value; 
				if (_crossSectionY){
					_crossSectionX = false;
					_crossSectionZ = false;
				}
				DrawCurrentCloud(); 
			}
		  }
	}
	public bool crossSectionZ{
		get{ return _crossSectionZ;}
		set{ if (value != _crossSectionZ){ 
				_crossSectionZ = value;
				if (_crossSectionZ){
					_crossSectionX = false;
					_crossSectionY = false;
				}
				DrawCurrentCloud();
			}
		  }
	}

	/// <summary>
	/// Changes only when TransitionToShell finishes, so during a transition DrawCurrentCloud still
	/// draws the old shell.
	/// </summary>
	public ShowShell currentShell = ShowShell.none;
	private float Z = 1;  //proton number
	/// <summary>
	/// Grid density is multiplied by this to get how many candidate points a grid cell tries to
	/// place.
	/// </summary>
	private float _particlesPerDensity = 300;
	/// <summary>
	/// Base factor for the transform scale: CalculateCloud sets the scale to this alone, while
	/// shown clouds use scaleSize times this.
	/// </summary>
	private float scaleVaue = 2.5f;
	public ParticleCloud currentCloud = null;
	/// <summary>
	/// Shared alpha written into every particle by DrawCloud; the coroutines move it between 0 and
	/// 1.
	/// </summary>
	private float _alpha = 1;
	/// <summary>
	/// Filled once in Start; adding two clouds with the same myShell throws.
	/// </summary>
	private Dictionary<ShowShell, ParticleCloud> clouds = new Dictionary<ShowShell, ParticleCloud>();

	/// <summary>
	/// Returns at once; the change runs over about one second in the coroutine, and each call
	/// starts its own coroutine.
	/// </summary>
	public void ShowCloud(ShowShell showShell){
		StartCoroutine(TransitionToShell(showShell));
		return;
	}
	public void DrawCurrentCloud(){
		DrawCloud (currentShell);
	}
	/// <summary>
	/// Builds the particle array from scratch on each call; for none it clears the system, but for
	/// a shell without a cloud it leaves the shown particles as they are.
	/// </summary>
	public void DrawCloud(ShowShell shell){
		if (shell == ShowShell.none){
			particleSystem.Clear(); 
			return;
		}
		ParticleCloud cloud;
		if (!clouds.TryGetValue(shell, out cloud)){
			print("No Cloud found for " + shell);
			return;
		}

		List<ParticleSystem.Particle> particles = new List<ParticleSystem.Particle>();
		List<Speck> specks = cloud.GetSpecks(); 
		// Peak density is the larger square of the cloud's extremes, since a negative lobe can be
		// stronger than the positive one.
		float maxDensity = Mathf.Max(cloud.myMax*cloud.myMax, cloud.myMin*cloud.myMin); 

		// Example: myMax 0.5 and myMin -0.8 give a peak of 0.64; with _threshold 0.1 the cut is
		// 0.064, so a speck with wave 0.2 and density 0.04 is skipped.
		float threshold = maxDensity * _threshold; 
		foreach (Speck speck in specks){ 
			if ((speck._myWavelength*speck._myWavelength) < threshold)
				continue;

			// Specks already hold world positions from CalculateCloud, so they are used as they
			// are. The cross-section test runs on them.
			Vector3 pos = speck._myPosition;
			// Each flag hides the half of the cloud on the positive side of its axis, cutting it
			// open at zero.
			if (_crossSectionX && pos.x > 0){
				continue;
			}
			if (_crossSectionY && pos.y > 0){
				continue;
			}
			if (_crossSectionZ && pos.z > 0){
				continue;
			}

			ParticleSystem.Particle p = new ParticleSystem.Particle();
			p.position = (pos);
			p.size = _particleSize;
			p.lifetime = 1.0f;
			// Speck is a class, so this writes the alpha into the stored speck itself and the
			// color stays changed after the call.
			speck._myColor.a = _alpha;
			p.color = speck._myColor;
			particles.Add(p);
		}

		// Clearing first makes the new array replace all particles rather than add to old ones.
		particleSystem.Clear();
		particleSystem.SetParticles(particles.ToArray(), particles.Count);
	}


	/// <summary>
	/// XmlSerializer writes only public fields, so each cloud's settings are saved but its private
	/// speck list is not; the file at this path is overwritten.
	/// </summary>
	public void SerializeCloudData(){
		XmlSerializer serializer = new XmlSerializer(typeof(List<ParticleCloud>));
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		string location = Application.dataPath + "/Chemistry/Data/orbitalData.xml";
		Debug.Log(location);
		using (TextWriter writer = new StreamWriter(location)) {
			using (
				XmlWriter xmlWriter =
					XmlWriter.Create(writer, settings))
				serializer.Serialize(xmlWriter, cloudList
				);
		}
	}

	public bool hide = false;
	public bool recalc = false;
	bool previouslyFaded = false;
	bool currentlyShown = false;

	/// <summary>
	/// Resamples the current shell; CalculateCloud leaves the transform at the base scale, so the
	/// shown size is set again before drawing, e.g. scaleSize 2 times 2.5 gives a scale of 5.
	/// </summary>
	public void RecalculateCurrentCloud(){
		ParticleCloud cloud = GetCurrentCloud();
		if (cloud == null){
			print("No Current Cloud");
			return;
		}
		CalculateCloud(cloud);
		transform.localScale = cloud.scaleSize * Vector3.one * scaleVaue;
		DrawCurrentCloud();
	}

	private ParticleCloud GetCurrentCloud(){
		ParticleCloud cloud;
		if (!clouds.TryGetValue(currentShell, out cloud)){
			print("No Current Cloud"); 
			return null;
		}
		return cloud;
	}

	/// <summary>
	/// Runs one second: scale eases from the present size to the target over the whole time, the
	/// first half fades the old shell out and the second half fades the new one in. Example: at
	/// percent 0.25 the fade-out curve is halfway from 1 to 0 and gives 0.5; at 0.75 the fade-in
	/// curve gives 0.5 as well.
	/// </summary>
	private IEnumerator TransitionToShell(ShowShell showShell){
		ParticleCloud desiredCloud;
		if (!clouds.TryGetValue(showShell, out desiredCloud)){
			print("No Cloud found for " + showShell);
			yield break;
		}
		float desiredSize = desiredCloud.scaleSize * scaleVaue;
		Vector3 initalSize = transform.localScale;
		Vector3 finalSize = desiredSize * Vector3.one;

		AnimationCurve scaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		AnimationCurve fadeOutCurve = AnimationCurve.EaseInOut(0, 1, 0.5f, 0);
		AnimationCurve fadeInCurve = AnimationCurve.EaseInOut(0.5f, 0, 1f, 1);

		float duration = 1f;
		float timePassed = 0f;
		while (timePassed < duration){
			float percent = timePassed/duration;

			transform.localScale = Vector3.Lerp(initalSize, finalSize, scaleCurve.Evaluate(percent));
			if (percent < 0.5f){
				// After FadeCurrentShell the old shell is already invisible, so it is not redrawn
				// during the first half.
				if (!previouslyFaded){
					_alpha = fadeOutCurve.Evaluate(percent);
					DrawCloud(currentShell);
				}
			} else {
				_alpha = fadeInCurve.Evaluate(percent);
				DrawCloud(showShell);
			}

			// Frame time decides where percent lands, and the loop can end with percent below 1,
			// so the final state is set explicitly after it.
			timePassed += Time.deltaTime;
			yield return null;
		}

		// The new shell becomes current only here, after the loop.
		currentShell = showShell;
		currentCloud = desiredCloud;
		transform.localScale = desiredSize * Vector3.one;
		_alpha = 1;
		DrawCloud(currentShell);
		previouslyFaded = false;
		currentlyShown = true;
	}

	/// <summary>
	/// Fades the current shell to zero alpha over one second without changing scale or shell, and
	/// marks it faded so the next transition skips the fade-out half.
	/// </summary>
	private IEnumerator FadeCurrentShell(){
		AnimationCurve scaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		AnimationCurve fadeOutCurve = AnimationCurve.EaseInOut(0, 1, 0.5f, 0);
		AnimationCurve fadeInCurve = AnimationCurve.EaseInOut(0.5f, 0, 1f, 1);

		float duration = 1f;
		float timePassed = 0f;
		while (timePassed < duration){
			float percent = timePassed/duration;
			_alpha = fadeOutCurve.Evaluate(percent);
			DrawCloud(currentShell);

			timePassed += Time.deltaTime;
			yield return null;
		}

		previouslyFaded = true;
		currentlyShown = false;
	} 


	/// <summary>
	/// Runs as a coroutine, yielding a frame between setup steps. GameObject.Find must locate Atom,
	/// AtomSandbox_FullPrefabGO and LoadingOverlay, or the following lines throw on null.
	/// </summary>
	IEnumerator Start () {
		shellsAreReady = false;
		_particleSize = 0.05f;
		// With 0 here, CalculateCloud's density cut keeps every candidate that passed the neighbor
		// test.
		_threshold = 0f;

		yield return null;
		DesearlizeData(); 

		//hide atom
		GameObject gAtom = GameObject.Find ("Atom");
		// The atom is shrunk while clouds are sampled and set back to full size afterwards.
		gAtom.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);

		yield return null;
		GameObject gRoot = GameObject.Find("AtomSandbox_FullPrefabGO");
		gRoot.transform.localScale = new Vector3 (0.2f, 0.2f,0.2f);
		gRoot.transform.position = new Vector3 (0, 0, 0);
		Transform[] allChildren = gRoot.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren) {
			child.gameObject.layer = LayerMask.NameToLayer("Anatomy"); 
		}


		yield return null;
		// Each cloud is computed before it enters the dictionary, so the dictionary only holds
		// clouds that have been sampled.
		foreach (ParticleCloud cloud in cloudList) {
			CalculateCloud(cloud);
			clouds.Add (cloud.myShell, cloud);
			yield return null; //because GC dies if it clears too fast
		}
		//show atom

		gAtom.transform.localScale = new Vector3 (1, 1, 1);
		GameObject.Find ("LoadingOverlay").SetActive(false);

		GameObject.Find("Atom").GetComponent<ManageAtom>().AtomicNumber = 118;
		// CalculateCloud leaves the transform at the last cloud's rotation, so it is reset here.
		transform.eulerAngles = Vector3.zero;
		shellsAreReady = true;
		// Registering last means periodic table clicks are ignored until all clouds exist.
		NotificationCenter.DefaultCenter().AddObserver(this, "AtomSandbox_PeriodicTable_ButtonClicked");
	}

	/// <summary>
	/// Fades only while a shell is shown; the shown flag is set by TransitionToShell and cleared by
	/// FadeCurrentShell.
	/// </summary>
	private void AtomSandbox_PeriodicTable_ButtonClicked(Notification n){
		if (currentlyShown){
			StartCoroutine(FadeCurrentShell());
		}
	}

	public List<ParticleCloud> cloudList = new List<ParticleCloud>();

	/// <summary>
	/// Sets scaleSize to 10 divided by the farthest speck distance: a farthest speck at 4 gives
	/// 2.5. The threshold is computed only for printing. A cloud with no specks keeps maxDist 0,
	/// and the float division gives infinity.
	/// </summary>
	void CalculateShellSize(){
		foreach (ParticleCloud cloud in cloudList){
			print ("=== " + cloud.myShell);
			float maxDensity = Mathf.Max(cloud.myMax*cloud.myMax, cloud.myMin*cloud.myMin); 
			print("Max Density: " + maxDensity); 
			float threshold = maxDensity * (.05f); 
			print("thresh: " + threshold);
			List<Speck> specks = cloud.GetSpecks();
			float maxDist = 0;
			foreach (Speck speck in specks){
				maxDist = Mathf.Max(maxDist, speck._myPosition.magnitude);
			}
			cloud.scaleSize = 10 / maxDist;
			print("maxDist: " + maxDist);
		}
	}


	/// <summary>
	/// hide acts as a one-shot trigger: it is reset before the fade starts, so setting it once
	/// starts one fade.
	/// </summary>
	void Update(){
		if (hide){
			hide = false;
			StartCoroutine(FadeCurrentShell());
		}
	}

	/// <summary>
	/// Replaces cloudList with the clouds read from the orbitalData text; the private speck list is
	/// not read, so each cloud starts empty until CalculateCloud runs.
	/// </summary>
	void DesearlizeData(){
 
		XmlSerializer serializer = new XmlSerializer(typeof(List<ParticleCloud>));
		XmlReaderSettings settings = new XmlReaderSettings();
		using (StringReader textReader = new StringReader(orbitalData.text)) { 
			using (
				XmlReader xmlReader = 
					XmlReader.Create(textReader,settings))
				cloudList = (List<ParticleCloud>) serializer.Deserialize(xmlReader);
		}
	}

	/// <summary>
	/// Sets the transform's rotation and scale first because TransformPoint below uses them to turn
	/// sample points into the world positions stored in the specks. Any orientation difference
	/// between shells that share a wave function comes from myRotation.
	/// </summary>
	private void CalculateCloud(ParticleCloud cloud){
		ShowShell currentShell = cloud.myShell;
		cloud.ClearCloud();

		transform.eulerAngles = cloud.myRotation;
		transform.localScale = Vector3.one * scaleVaue;
		// The grid covers the cube from -myBoxSize to myBoxSize on each axis in steps of
		// sampleStep, which must be positive for the loops to advance. Example: box size 1 and
		// step 0.5 visit -1, -0.5, 0 and 0.5 per axis, 64 cells.
		Vector3 bounds0 = -1 * cloud.myBoxSize * Vector3.one;
		Vector3 bounds1 = cloud.myBoxSize * Vector3.one;

		Vector3 pos = bounds0;
		while (pos.x < bounds1.x ){
			pos.y = bounds0.y;
			while (pos.y < bounds1.y ){
				pos.z = bounds0.z;
				while (pos.z < bounds1.z ){
					float wav = CalculateWave(pos, currentShell);
					float density = wav*wav;

					// Truncated count: wave 0.2 gives density 0.04 and 12 candidates, while wave
					// 0.05 gives 0.0025 and none. The loop runs only when density is at least
					// 1/300, so the ratio below never divides by zero.
					int particleNumber = (int)(_particlesPerDensity * density);

					int tooMuch = 0;
					for (int ii = 0; ii < particleNumber; ii++){
						// Candidates fall in a sphere of radius sampleStep around the grid point.
						Vector3 mayhapsPos = pos + cloud.sampleStep * UnityEngine.Random.insideUnitSphere;
						float mayhapsWav = CalculateWave(mayhapsPos, currentShell);
						float mayhapsDensity = mayhapsWav * mayhapsWav; 

						// Rejection step: misses below a quarter of the cell's density are counted
						// across the cell; each of the first nine retries the slot, and the tenth
						// gives it up and resets the count.
						if ((mayhapsDensity/density) < 0.25){
							tooMuch ++;
							if (tooMuch < 10){
								ii--;
							} else {
								tooMuch = 0;
							}
						} else if (mayhapsDensity < _threshold){ 
							continue;
						} else {
							Vector3 particlePos = transform.TransformPoint(mayhapsPos); 
							Color particleColor = Color.magenta;
							// Color marks the sign: a positive wave is yellow, zero or negative is
							// magenta.
							if (mayhapsWav > 0){
								particleColor = Color.yellow;
							}
							// Past 100000 specks the whole calculation stops, leaving the rest of
							// the grid unsampled.
							if (cloud.GetSpeckCount() > 100000){
								print ("Otta here");
								return;
							}
							cloud.AddSpeck(particlePos, mayhapsWav, particleColor); 
						}
					}
					pos.z = pos.z + cloud.sampleStep; 
				}
				pos.y = pos.y + cloud.sampleStep;
			}
			pos.x = pos.x + cloud.sampleStep; 
		}
	}


	/// <summary>
	/// Settings for one shell plus its sampled specks; XmlSerializer uses the parameterless
	/// constructor when reading.
	/// </summary>
	public class ParticleCloud {
		private List<Speck> specks = new List<Speck>();
		public float myBoxSize;
		public float myMax;
		public float myMin;
		public float scaleSize;
		public float sampleStep;
		public Vector3 myRotation;
		public ShowShell myShell;


		public ParticleCloud(float boxSize, Vector3 rotation, float scaleSize, float step){
			myMax = 0;
			myMin = 0;
			myBoxSize = boxSize;
			this.scaleSize = scaleSize;
			sampleStep = step;
		}

		public ParticleCloud(){
		}


		/// <summary>
		/// Tracks the signed extremes DrawCloud uses for its threshold; they start at 0, so myMax
		/// never goes below 0 and myMin never above it.
		/// </summary>
		public void AddSpeck(Vector3 pos, float wave, Color color){
			specks.Add(new Speck(pos, wave, color));
			if (wave < myMin){
				myMin = wave;
			} else if (wave > myMax){
				myMax = wave;
			}
		}
		public List<Speck> GetSpecks(){
			return specks;
		}

		/// <summary>
		/// Only the list is emptied; myMin and myMax keep the values from earlier samples.
		/// </summary>
		public void ClearCloud(){
			specks.Clear();
		}

		public int GetSpeckCount(){
			return specks.Count;
		}

	}


	/// <summary>
	/// One stored sample: world position, signed wave value in _myWavelength, and a color whose
	/// alpha DrawCloud rewrites.
	/// </summary>
	public class Speck {
		public UnityEngine.Vector3 _myPosition;
		public float _myWavelength;
		public Color _myColor;
		public Speck(Vector3 pos, float wave, Color color){
			_myPosition = pos;
			_myWavelength = wave; 
			_myColor = color;
		}
	}




	/// <summary>
	/// Picks the formula for a shell; orbitals of the same type share one function, which reads pos
	/// in the cloud's local frame before rotation. Any shell without a case, such as none, gives 0.
	/// </summary>
	private float CalculateWave(Vector3 pos, ShowShell shellShown){
		float wav = 0;
		switch (shellShown){

		//////// SHELL 1 ////////

		case ShowShell.s1:
			wav = CalcWave_1S (pos.magnitude);
			break; 

		//////// SHELL 2 ////////
		case ShowShell.s2:
			wav = CalcWave_2S (pos.magnitude);
			break; 
		case ShowShell.p2x:
		case ShowShell.p2y:
		case ShowShell.p2z:
			wav = CalcWave_2P(pos);
			break; 

		//////// SHELL 3 ////////
		case ShowShell.s3:
			wav = CalcWave_3S(pos.magnitude);
			break; 
		case ShowShell.p3x:
		case ShowShell.p3y:
		case ShowShell.p3z:
			wav = CalcWave_3P(pos);
			break; 
		case ShowShell.d3xy:
		case ShowShell.d3xz:
		case ShowShell.d3yz:
		case ShowShell.d3x2y2:
			wav = CalcWave_3D(pos);
			break; 
		case ShowShell.d3z2:
			wav = CalcWave_3Dz2(pos);
			break; 


		//////// SHELL 4 ////////

		case ShowShell.s4:
			wav = CalcWave_4S(pos.magnitude);
			break; 
		case ShowShell.p4x:
		case ShowShell.p4y:
		case ShowShell.p4z:
			wav = CalcWave_4P(pos);
			break; 
		case ShowShell.d4xy:
		case ShowShell.d4xz:
		case ShowShell.d4yz:
		case ShowShell.d4x2y2:
			wav = CalcWave_4D(pos);
			break; 
		case ShowShell.d4z2:
			wav = CalcWave_4Dz2(pos);
			break; 
		case ShowShell.f4x:
		case ShowShell.f4y:
		case ShowShell.f4z:
			wav = CalcWave_4F(pos);
			break;
		case ShowShell.f4z_y: 
		case ShowShell.f4z_x: 
		case ShowShell.f4x_y:
			wav = CalcWave_4F_2(pos);
			break;
		case ShowShell.f4xyz: 
			wav = CalcWave_4F_xyz(pos);
			break;


		//////// SHELL 5 ////////

		case ShowShell.s5:
			wav = CalcWave_5S(pos.magnitude);
			break; 
		case ShowShell.p5x:
		case ShowShell.p5y:
		case ShowShell.p5z:
			wav = CalcWave_5P(pos);
			break; 
		case ShowShell.d5xy:
		case ShowShell.d5xz:
		case ShowShell.d5yz:
		case ShowShell.d5x2y2:
			wav = CalcWave_5D(pos);
			break; 
		case ShowShell.d5z2:
			wav = CalcWave_5Dz2(pos);
			break; 
		case ShowShell.f5x:
		case ShowShell.f5y:
		case ShowShell.f5z:
			wav = CalcWave_5F(pos);
			break;
		case ShowShell.f5z_y: 
		case ShowShell.f5z_x: 
		case ShowShell.f5x_y:
			wav = CalcWave_5F_2(pos);
			break;
		case ShowShell.f5xyz: 
			wav = CalcWave_5F_xyz(pos);
			break;

		//////// SHELL 6 ////////

		case ShowShell.s6:
			wav = CalcWave_6S(pos.magnitude);
			break; 
		case ShowShell.p6x:
		case ShowShell.p6y:
		case ShowShell.p6z:
			wav = CalcWave_6P(pos);
			break; 
		case ShowShell.d6xy:
		case ShowShell.d6xz:
		case ShowShell.d6yz:
		case ShowShell.d6x2y2:
			wav = CalcWave_6D(pos);
			break; 
		case ShowShell.d6z2:
			wav = CalcWave_6Dz2(pos);
			break; 

		//////// SHELL 7 ////////

		case ShowShell.s7:
			wav = CalcWave_7S(pos.magnitude);
			break; 
		case ShowShell.p7x:
		case ShowShell.p7y:
		case ShowShell.p7z:
			wav = CalcWave_7P(pos);
			break; 
	}


		return wav;
	}

	/// <summary>
	/// Each radial part uses rho = 2*Z*r/n with n matching the shell number, times exp(-rho/2); C2
	/// holds the angular factor, a constant for s shells. Z is 1 here, so the Z powers are 1.
	/// </summary>
	private float CalcWave_1S(float r){
		float rho = 2*Z*r;
		float C1 = 2 * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final; 
	}
	private float CalcWave_2S(float r){
		float rho = 2*Z*r/2;
		float C1 = (1.0f/2) * Mathf.Sqrt(2) * (2- rho) * Mathf.Pow(Z, 3.0f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final; 
	}
	/// <summary>
	/// The angular factor uses pos.x/r for all three p orientations; for a point exactly at the
	/// origin r is 0 and x/r gives NaN.
	/// </summary>
	private float CalcWave_2P(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/2;
		float C1 = (1.0f/2) * Mathf.Sqrt(6) * rho * Mathf.Pow(Z, 3.0f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3) * pos.x/r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_3S(float r){
		float rho = 2*Z*r/3;
		float C1 = (1.0f/9) * Mathf.Sqrt(3) * (6-6*rho+rho*rho) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final; 
	}
	private float CalcWave_3P(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/3;
		float C1 = (1.0f/9) * Mathf.Sqrt(6) * rho *(4-rho)* Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3) * pos.x/r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	/// <summary>
	/// The same radial part serves all four d shapes mapped here; the angular part is x*y/r², so
	/// the lobes lie between the x and y axes before rotation.
	/// </summary>
	private float CalcWave_3D(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/3;
		float C1 = (1.0f/9) * Mathf.Sqrt(30) * rho*rho * Mathf.Pow(Z, 3.0f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(15) * pos.x * pos.y/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	/// <summary>
	/// The angular factor (2z² - x² - y²)/r² is largest along the z axis and changes sign on the
	/// cone where 2z² equals x² + y².
	/// </summary>
	private float CalcWave_3Dz2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/3;
		float C1 = (1.0f/9) * Mathf.Sqrt(30) * rho*rho * Mathf.Pow(Z, 3.0f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(5.0f/4) * (2*pos.z* pos.z -(pos.x*pos.x +pos.y*pos.y))/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_4S(float r){
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * (24-36*rho + 12*(rho*rho) - Mathf.Pow(rho, 3)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final*10; 
	}
	private float CalcWave_4P(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/32) * Mathf.Sqrt(15) * rho*(20 - 10*rho + Mathf.Pow(rho,2)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3) * pos.x/r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_4D(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * Mathf.Sqrt(5) * (6-rho) * Mathf.Pow(rho,2) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(15) * pos.x * pos.y/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_4Dz2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * Mathf.Sqrt(5) * (6-rho) * Mathf.Pow(rho,2) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(5.0f/4) * (2*pos.z* pos.z -(pos.x*pos.x +pos.y*pos.y))/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	/// <summary>
	/// The three f shells mapped here share x(5x² - 3r²)/r³; f4z_y and the next two share x(z² -
	/// y²)/r³, and f4xyz uses xyz/r³.
	/// </summary>
	private float CalcWave_4F(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * Mathf.Sqrt(35) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(7.0f/4) * pos.x * (5* pos.x* pos.x -3*r*r)/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_4F_2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * Mathf.Sqrt(35) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(105.0f/4) * pos.x * (pos.z* pos.z -pos.y*pos.y)/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_4F_xyz(Vector3 pos){ 
		float r = pos.magnitude;
		float rho = 2*Z*r/4;
		float C1 = (1f/96) * Mathf.Sqrt(35) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(105) * pos.x * pos.y * pos.z/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_5S(float r){
		float rho = 2*Z*r/5;
		float C1 = (1f/300) * Mathf.Sqrt(5) * (120 - 240*rho + 120*(rho*rho) - 20*Mathf.Pow(rho,3) + Mathf.Pow(rho,4)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final*10; 
	}
	private float CalcWave_5P(Vector3 pos){ 
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/150) * Mathf.Sqrt(3) * rho * (120 - 90 * rho + 18 * Mathf.Pow(rho,2) - Mathf.Pow(rho,3)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3.0f) * pos.x / r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final*10; 
	}
	private float CalcWave_5D(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/150) * Mathf.Sqrt(70f) * (42 - 14 * rho + Mathf.Pow(rho,2)) * Mathf.Pow(rho,2) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(15) * pos.x * pos.y/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_5Dz2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/150) * Mathf.Sqrt(70f) * (42 - 14 * rho + Mathf.Pow(rho,2)) * Mathf.Pow(rho,2) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(5.0f/4) * (2*pos.z* pos.z -(pos.x*pos.x +pos.y*pos.y))/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_5F(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/300) * Mathf.Sqrt(70f) * (8 - rho) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(7.0f/4) * pos.x * (5* pos.x* pos.x -3*r*r)/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_5F_2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/300) * Mathf.Sqrt(70f) * (8 - rho) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(105.0f/4) * pos.x * (pos.z* pos.z -pos.y*pos.y)/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_5F_xyz(Vector3 pos){ 
		float r = pos.magnitude;
		float rho = 2*Z*r/5;
		float C1 = (1f/300) * Mathf.Sqrt(70f) * (8 - rho) * Mathf.Pow(rho,3) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(105) * pos.x * pos.y * pos.z/(r*r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}

	private float CalcWave_6S(float r){
		float rho = 2f*Z*r/6f;
		float C1 = (1f/2160) * Mathf.Sqrt(6) * (720 - 1800 * rho + 1200 * Mathf.Pow(rho,2) - 300 * Mathf.Pow(rho,3) + 30 * Mathf.Pow(rho,4) - Mathf.Pow(rho,5)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final*10; 
	}
	private float CalcWave_6P(Vector3 pos){ 
		float r = pos.magnitude;
		float rho = 2*Z*r/6;
		float C1 = (1f/432) * Mathf.Sqrt(210) * rho * (840 - 840 * rho + 252 * Mathf.Pow(rho,2) - 28 * Mathf.Pow(rho,3) + Mathf.Pow(rho,4)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3.0f) * pos.x / r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_6D(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/6;
		float C1 = (1f/864) * Mathf.Sqrt(105) * (336 - 168 * rho + 24 * Mathf.Pow(rho,2) - Mathf.Pow(rho,3)) * (rho*rho) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(15) * pos.x * pos.y/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_6Dz2(Vector3 pos){
		float r = pos.magnitude;
		float rho = 2*Z*r/6;
		float C1 = (1f/864) * Mathf.Sqrt(105) * (336 - 168 * rho + 24 * Mathf.Pow(rho,2) - Mathf.Pow(rho,3)) * (rho*rho) * Mathf.Pow(Z, 3f/2) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(5.0f/4) * (2*pos.z* pos.z -(pos.x*pos.x +pos.y*pos.y))/(r*r) * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final; 
	}
	private float CalcWave_7S(float r){
		float rho = 2f*Z*r/7f;
		float C1 = (1f/2160) * (5040 - 15120 * rho + 12600 * Mathf.Pow(rho,2) - 4200 * Mathf.Pow(rho,3) + 630 * Mathf.Pow(rho,4) - 42 * Mathf.Pow(rho,5) + Mathf.Pow(rho,6)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = 1 * Mathf.Sqrt(Mathf.PI/4);
		float final = C1 * C2;
		return final*10; 
	}
	private float CalcWave_7P(Vector3 pos){ 
		float r = pos.magnitude;
		float rho = 2*Z*r/7;
		float C1 = (1f/2160) * (5040 - 15120 * rho + 12600 * Mathf.Pow(rho,2) - 4200 * Mathf.Pow(rho,3) + 630 * Mathf.Pow(rho,4) - 42 * Mathf.Pow(rho,5) + Mathf.Pow(rho,6)) * Mathf.Pow(Z, 1) * Mathf.Exp(-1 * rho/2);
		float C2 = Mathf.Sqrt(3.0f) * pos.x / r * Mathf.Sqrt(Mathf.PI/4);
		float final  = C1 * C2;
		return final*10; 
	}





}
