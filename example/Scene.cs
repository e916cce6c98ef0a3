// The scene the scripts expect, built as the engine would load it: the objects they look up by
// name, their components and the values an Inspector would hold. Prefabs are inactive templates.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

public class Scene
{
	/// <summary>
	/// Every frame advances Time.time by this step, so Frames(20) covers one second.
	/// </summary>
	public const float Step = 0.05f;

	/// <summary>
	/// The src folder holding Chemistry/Data. It is also given to Application.dataPath, so resource
	/// loads resolve under it.
	/// </summary>
	public readonly string DataPath;

	// Builds the scene, then loads it: every Awake runs before the first frame.
	public Scene(string dataPath = null)
	{
		// Engine state lives in statics, so it is cleared before building; without this a second
		// Scene would inherit the first one's objects.
		Engine.Reset();
		DataPath = dataPath ?? FindDataPath();
		Application.dataPath = DataPath;
		Build();
		// Loading comes last so each Awake sees the finished scene, with every field Build assigns
		// already set.
		Engine.LoadScene();
	}

	/// <summary>
	/// Climbs from the app's base directory through each parent until one holds src/Chemistry/Data,
	/// then returns that folder's src. It throws once it passes the filesystem root.
	/// </summary>
	public static string FindDataPath()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "src", "Chemistry", "Data")))
				return Path.Combine(dir.FullName, "src");
		throw new DirectoryNotFoundException("src/Chemistry/Data not found above " + AppContext.BaseDirectory);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Step);
	}

	// Any object by name, inactive ones included; an active one wins, then the first one built.
	public GameObject Get(string name)
	{
		// Two passes: an active match first, then any match in build order, so an inactive
		// template loses to an active object of the same name.
		return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy)
			?? Engine.objects.FirstOrDefault(go => go.name == name);
	}

	public T Get<T>(string name) where T : Component
	{
		GameObject go = Get(name);
		// Null when the object is missing or lacks the component.
		return go == null ? null : go.GetComponent<T>();
	}

	TextAsset Text(string relative)
	{
		// The file is read at once, so a missing data file makes Build fail.
		return new TextAsset(File.ReadAllText(Path.Combine(DataPath, relative)));
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	static Material Mat(Color color)
	{
		Material m = new Material(Shader.Find("Specular"));
		m.color = color;
		return m;
	}

	static GameObject Ball(string name, Transform parent, Color color, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		// The renderer is added after the listed components and given its own new material through
		// the setter.
		go.AddComponent<MeshRenderer>().material = Mat(color);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// Construction order is the order in which the scene's Awakes run and the order Get falls back
	/// on, so objects built earlier are found first.
	/// </summary>
	void Build()
	{
		TextAsset elementData = Text("Chemistry/Data/elementData.xml");
		GameObject data = Make("ChemistryData", null);
		Add<ChemisrtyElements>(data).datafile = elementData;
		// Both components read the same element data asset.
		Add<ChemistryElements>(data).datafile = elementData;

		GameObject prefabs = Make("Prefabs", null);
		// Templates under this inactive root never wake or update while it stays inactive.
		prefabs.SetActive(false);
		Type[] bit = { typeof(Rigidbody), typeof(SpringJoint), typeof(FadeAtomicBit), typeof(SpringController) };
		GameObject proton = Ball("Proton", prefabs.transform, Color.red);
		// Protons get the shared nucleon components plus ProtonRepulsion; neutrons get only the
		// shared ones.
		foreach (Type t in bit.Append(typeof(ProtonRepulsion)))
			proton.AddComponent(t);
		GameObject neutron = Ball("Neutron", prefabs.transform, Color.blue);
		foreach (Type t in bit)
			neutron.AddComponent(t);
		// One electron template per letter, in S, P, D, F order, so electrons[0] is ElectronS.
		GameObject[] electrons = "SPDF".Select(k => Ball("Electron" + k, prefabs.transform, new Color(0.3f, 0.8f, 1f, 1f))).ToArray();

		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(RotateCamera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -40);
		Make("CameraLight", null).transform.position = new Vector3(0, 0, -40);

		BuildPeriodicButtons();
		BuildQuantumInfo();

		GameObject root = Make("AtomSandbox_FullPrefabGO", null, typeof(CSModelParameters));
		GameObject atom = Make("Atom", root.transform, typeof(ManageAtom));
		GameObject center = Make("AtomCenter", atom.transform, typeof(Rigidbody), typeof(SphereCollider));
		ManageNucleus nucleus = Add<ManageNucleus>(center);
		nucleus.protonPrefab = proton;
		nucleus.neutronPrefab = neutron;
		nucleus.electronPrefab = electrons[0];
		nucleus.protonForce = new AnimationCurve(new Keyframe(0f, 40f), new Keyframe(3f, 0f));
		GameObject shell = Ball("NucleusShell", center.transform, new Color(1f, 1f, 1f, 1f));
		nucleus.nucleusShell = Add<ManageAtomicShell>(shell);
		nucleus.nucleusShell.scaleCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(300f, 4f));

		GameObject axis = Make("ElectronAxis", atom.transform, typeof(ManageElectrons));
		// Shell capacities are indexed by n - 1, so shell 3 gets capacity 18.
		int[] capacity = { 2, 8, 18, 32, 32, 18, 8 };
		// Seven ElectronShell components share the ElectronAxis object, one per shell. Each has
		// radius 2 + 2n, from 4 for shell 1 to 16 for shell 7, and its own Orbit child.
		for (int n = 1; n <= 7; n++)
		{
			ElectronShell es = Add<ElectronShell>(axis);
			es.ShellNumber = n;
			es.Capacity = capacity[n - 1];
			es.Radius = 2f + 2f * n;
			es.ElectronSPrefab = electrons[0];
			es.ElectronPPrefab = electrons[1];
			es.ElectronDPrefab = electrons[2];
			es.ElectronFPrefab = electrons[3];
			es.OrbitSprite = Make("Orbit" + n, axis.transform, typeof(UISprite));
		}

		GameObject orbitalRef = Make("OrbitalRef", root.transform, typeof(ParticleSystem));
		Add<Orbitals>(orbitalRef).orbitalData = Text("Chemistry/Data/orbitalData.xml");
		Make("LoadingOverlay", root.transform);
		Make("OrbitalNucleus", root.transform, typeof(OrbitalNucleus));

		GameObject quantumEnable = Make("QuantumEnable", null, typeof(UIButton), typeof(UIToggle), typeof(ToggleQuantum));
		// Both toggles share group 1, and only PeriodicEnable starts on.
		quantumEnable.GetComponent<UIToggle>().group = 1;
		GameObject periodicEnable = Make("PeriodicEnable", null, typeof(UIButton), typeof(UIToggle), typeof(TogglePeriodic));
		periodicEnable.GetComponent<UIToggle>().group = 1;
		periodicEnable.GetComponent<UIToggle>().value = true;

		GameObject table = BuildTable3D(prefabs);
		BuildTablePanel();

		// There are two loaders, one per model root; only the atomic sandbox one also sets up the
		// camera.
		LoadSpecial loadAtom = Add<LoadSpecial>(Make("LoadAtomicSandbox", null));
		loadAtom.ModelName = "AtomicSandboxRoot";
		loadAtom.HideShowGO = root;
		loadAtom.SetupCamera = true;
		LoadSpecial loadTable = Add<LoadSpecial>(Make("LoadPeriodicTable", null));
		loadTable.ModelName = "PeriodicTable";
		loadTable.HideShowGO = table;

		GameObject anatomyRoot = Make("AnatomyRoot", null, typeof(RenrelorAnatomy.AnatomyRoot));
		anatomyRoot.tag = "AnatomyRoot";
		GameObject temp = Make("TempAnatomyRoot", null, typeof(TempAnatomyRoot));
		Make("Model Part 1", temp.transform);
		Make("Model Part 2", temp.transform);

		GameObject zsCore = Make("ZSCore", null, typeof(ZSCore));
		Make("ZSFinalCamera", zsCore.transform, typeof(Camera), typeof(ZSFinalCamera));
		Make("ZSRightCamera", zsCore.transform, typeof(Camera), typeof(ZSRightCamera));
		GameObject host = Make("ApplicationRoot", null, typeof(RenrelorCommon.ApplicationVariables), typeof(CyberCommon.PathManager), typeof(CyberCommon.LocalKeyController));
		Add<RenrelorCommon.FocusCamera>(host).focusCamera = camera.GetComponent<Camera>();
		Add<RenrelorCommon.VRController>(host).zCore = zsCore.GetComponent<ZSCore>();
		GameObject zsTest = Make("ZSpaceTest", null);
		Add<testZSpace>(zsTest).center = Make("ZSpaceCenter", zsTest.transform).transform;
		Make("ZSpaceFlag", null, typeof(tmpZspaceFlag));

		GameObject license = Make("_ApplicationRoot_LicenseChecker", null, typeof(LocalLicenseChecker));
		Add<GUITexture>(license).texture = Blank("LicenseBackground", 4, 4);

		Make("BlinkSprite", null, typeof(UISprite), typeof(FadeInFadeOut));
		Add<CustomFontRenderer>(Make("FontRenderer", null)).fontParameters = Text("Resources/font.fnt");
	}

	/// <summary>
	/// Reads elementData.xml again and makes one button per Element entry under PeriodicButtons.
	/// Each button is named by its elementSymbol and carries its atomicNumber; an atomicNumber that
	/// is missing or not an integer throws during Build.
	/// </summary>
	void BuildPeriodicButtons()
	{
		GameObject table = Make("PeriodicTable", null, typeof(PeriodicTableManager));
		GameObject buttons = Make("PeriodicButtons", table.transform);
		XDocument doc = XDocument.Load(Path.Combine(DataPath, "Chemistry/Data/elementData.xml"));
		foreach (XElement e in doc.Root.Elements("Element"))
		{
			GameObject button = Make((string)e.Element("elementSymbol"), buttons.transform, typeof(UIButton));
			Add<PeriodicTableButton>(button).AtomicNumber = (int)e.Element("atomicNumber");
		}
		Make("TableOverlay", table.transform);
		foreach (string label in new[] { "AtomicWeight", "AtomicSymbol", "AtomicName", "AtomicNumber" })
			Make(label, table.transform, typeof(UILabel));
	}

	void BuildQuantumInfo()
	{
		GameObject info = Make("QuantumInfo", null, typeof(QuantumManager));
		GameObject buttons = Make("QuantumButtons", info.transform);
		// Every ShowShell value except none gets a b button carrying QuantumButton. A second loop
		// then adds the matching d buttons, which have only a UIButton, so all b names come before
		// all d names.
		foreach (Orbitals.ShowShell s in Enum.GetValues(typeof(Orbitals.ShowShell)))
			if (s != Orbitals.ShowShell.none)
				Make(s + "b", buttons.transform, typeof(UIButton), typeof(QuantumButton));
		foreach (Orbitals.ShowShell s in Enum.GetValues(typeof(Orbitals.ShowShell)))
			if (s != Orbitals.ShowShell.none)
				Make(s + "d", buttons.transform, typeof(UIButton));
		Make("QuantumOverlay", info.transform);
		// Builds the labels Shell1Count to Shell7Count, each told its shell number.
		for (int n = 1; n <= 7; n++)
			Add<ShellCountUpdate>(Make("Shell" + n + "Count", info.transform, typeof(UILabel))).ShellNumber = n;
	}

	/// <summary>
	/// Builds the block template under the inactive Prefabs root, then the table object, which
	/// refers to the template through its PtBlockManager component. The table is returned for the
	/// loader.
	/// </summary>
	GameObject BuildTable3D(GameObject prefabs)
	{
		GameObject block = Ball("PtBlock", prefabs.transform, Color.white, typeof(PtBlockManager));
		block.transform.localScale = new Vector3(1.32f, 1.32f, 0.5f);
		GameObject frame = Make("FaceFrame", block.transform);
		foreach (string text in new[] { "Symbol", "Atomic Number", "Name" })
			Ball(text, frame.transform, Color.black, typeof(TextMesh));
		// The text children are found by the names just created, so these strings must stay in
		// step with the array above.
		frame.transform.Find("Symbol").localPosition = new Vector3(0, 0.1f, 0);
		frame.transform.Find("Atomic Number").localPosition = new Vector3(-0.35f, 0.35f, 0);
		frame.transform.Find("Name").localPosition = new Vector3(0, -0.3f, 0);
		Ball("Face", frame.transform, Color.white);

		GameObject table = Make("PeriodicTable3D", null);
		ManagePeriodicTable manager = Add<ManagePeriodicTable>(table);
		manager.dataFile = Text("Chemistry/Data/ptBlockData.xml");
		manager.ptBlockPrefab = block.GetComponent<PtBlockManager>();
		PeriodicTableGUI gui = Add<PeriodicTableGUI>(table);
		gui.stdSkin = Skin("Header3", "InsetBox");
		gui.lowerRightSkin = Skin("Box");
		gui.masterSkin = Skin("Box");
		gui.gradientOn = Blank("GradientOn", 24, 467);
		gui.gradientOff = Blank("GradientOff", 24, 467);
		gui.indicator = Blank("Indicator", 20, 12);
		gui.moveIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
		gui.moveOut = AnimationCurve.EaseInOut(0, 0, 1, 1);
		gui.ySub = 10;
		return table;
	}

	/// <summary>
	/// Fills PeriodicTableNGUI's public fields by reflection. Each UISprite or UILabel field gets a
	/// child object named after the field that holds that component. Each TweenPosition field gets
	/// a child named after the field with every Tween removed plus Panel, so a field fooTween gives
	/// fooPanel.
	/// </summary>
	void BuildTablePanel()
	{
		GameObject panel = Make("PeriodicTableNGUI", null);
		PeriodicTableNGUI ngui = Add<PeriodicTableNGUI>(panel);
		foreach (FieldInfo f in typeof(PeriodicTableNGUI).GetFields())
		{
			if (f.FieldType == typeof(UISprite) || f.FieldType == typeof(UILabel))
				f.SetValue(ngui, Make(f.Name, panel.transform, f.FieldType).GetComponent(f.FieldType));
			else if (f.FieldType == typeof(TweenPosition))
			{
				TweenPosition tween = Add<TweenPosition>(Make(f.Name.Replace("Tween", "") + "Panel", panel.transform));
				// The tween starts disabled, so it runs only once something enables it. It then
				// lasts half a second after a half-second delay.
				tween.enabled = false;
				tween.duration = 0.5f;
				tween.delay = 0.5f;
				f.SetValue(ngui, tween);
			}
		}
		// One NGUI button per ClickOn... method, its onClick wired to that method.
		foreach (MethodInfo m in typeof(PeriodicTableNGUI).GetMethods().Where(m => m.Name.StartsWith("ClickOn")))
		{
			// The button name drops the seven letters of ClickOn and any Check, so ClickOnFooCheck
			// gives FooButton. Each ClickOn method must fit EventDelegate.Callback, taking nothing
			// and returning void, or CreateDelegate throws during Build.
			UIButton button = Add<UIButton>(Make(m.Name.Substring(7).Replace("Check", "") + "Button", panel.transform));
			EventDelegate.Add(button.onClick, (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), ngui, m));
		}
	}

	static GUISkin Skin(params string[] styles)
	{
		GUISkin skin = new GUISkin();
		// Each named style becomes a custom style at font size 14.
		skin.customStyles = styles.Select(s => new GUIStyle { name = s, fontSize = 14 }).ToArray();
		return skin;
	}

	// Missing art: a blank placeholder texture.
	static Texture2D Blank(string name, int width, int height)
	{
		Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
		tex.name = name;
		return tex;
	}
}
