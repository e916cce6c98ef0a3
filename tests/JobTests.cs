/*
 * Runs xUnit checks on the scene that World builds, advancing it frame by frame through Scene and
 * driving it with text commands ("frames", "send", "set", "hover", "gui", "notify", "drag",
 * "key"). Each test then reads back transforms, components, materials, label text and the IMGUI
 * log GUI.lastPass. World.Fresh gives the scene as started and World.Loaded the one the atom tests
 * use, and World.Seconds turns seconds into a frame count. Some assertions read statics such as
 * Engine.errors, GUI.lastPass and the `use` fields instead of scene objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job (shared/jobs.md), through the scene the start builds.
public class JobTests
{
	[Fact]
	public void ElementDataLoads()
	{
		World.Fresh();
		// Both spellings of the lookup are expected to hold all 118 elements; every later test
		// reads ChemisrtyElements.
		Assert.Equal(118, ChemisrtyElements.elementLookup.Count);
		Assert.Equal(118, ChemistryElements.elementLookup.Count);
		Assert.Equal("C", ChemisrtyElements.elementLookup[6].elementSymbol);
		// For every element, the common-isotope list must be exactly as long as the full isotope
		// list.
		Assert.All(ChemisrtyElements.elements, e => Assert.Equal(e.isotopes.Count, e.GetCommonIsotopes().Count));
	}

	[Fact]
	public void PeriodicTableBlocksAreLaidOutAndLabelled()
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		GameObject table = scene.Get("PeriodicTable3D");
		// Expects 120 direct children of the table. The Lanthanides and Actinides blocks checked
		// below are found by direct path, so they are among them.
		Assert.Equal(120, table.transform.children.Count);
		Transform carbon = table.transform.Find("Carbon");
		Assert.Equal("C", carbon.Find("FaceFrame/Symbol").GetComponent<TextMesh>().text);
		Assert.Equal("6", carbon.Find("FaceFrame/Atomic Number").GetComponent<TextMesh>().text);
		Assert.Equal("Carbon", carbon.Find("FaceFrame/Name").GetComponent<TextMesh>().text);
		Assert.Equal("57-70", table.transform.Find("Lanthanides/FaceFrame/Name").GetComponent<TextMesh>().text);
		Assert.Equal("89-102", table.transform.Find("Actinides/FaceFrame/Name").GetComponent<TextMesh>().text);
		// The two range blocks show their atomic-number span in Name and keep their Symbol object
		// inactive.
		Assert.False(table.transform.Find("Actinides/FaceFrame/Symbol").gameObject.activeSelf);
	}

	[Fact]
	public void HiddenGroupShrinksAndGreys()
	{
		Scene scene = World.Fresh();
		// The 20 frames give the hidden group time to settle. Neon ends at z scale 0.1 with a red
		// channel of 0.25, while carbon, outside the group, stays at 0.5.
		scene.Do("frames 1", "set PeriodicTable3D ManagePeriodicTable.showNobelGas false", "frames 20");
		Transform neon = scene.Get("Neon").transform;
		Assert.Equal(0.1f, neon.localScale.z, 3);
		Assert.Equal(0.25f, neon.GetComponent<MeshRenderer>().sharedMaterial.color.r, 3);
		Assert.Equal(0.5f, scene.Get("Carbon").transform.localScale.z, 3);
	}

	[Fact]
	public void TrendRaisesBlocksAndShowsTheHoveredValue()
	{
		Scene scene = World.Fresh();
		// Switching on the boiling-point trend sets a percent on each block, and the block with
		// the highest one reaches exactly 1 at z scale 10.5. Hovering Carbon also feeds the
		// hovered-value fields.
		scene.Do("frames 1", "set PeriodicTable3D ManagePeriodicTable.boilingPoint true", "hover Carbon", "frames 20");
		PtBlockManager[] blocks = scene.Get("PeriodicTable3D").GetComponentsInChildren<PtBlockManager>();
		PtBlockManager hottest = blocks.OrderByDescending(b => b.percent).First();
		Assert.Equal(1f, hottest.percent);
		Assert.Equal(10.5f, hottest.transform.localScale.z, 3);
		PtBlockManager carbon = scene.Get<PtBlockManager>("Carbon");
		// The manager must hold carbon's own block, not a copy, which is why this checks identity
		// with Assert.Same.
		Assert.Same(carbon, scene.Get<ManagePeriodicTable>("PeriodicTable3D").mouserOverBlock);
		Assert.Equal(ChemisrtyElements.elementLookup[6].boilingPoint, carbon.currentVal);
		Assert.Equal("K", carbon.currentUnit);
	}

	[Fact]
	public void ImguiPanelTogglesFlagsAndDrawsTheGradient()
	{
		Scene scene = World.Fresh();
		ManagePeriodicTable table = scene.Get<ManagePeriodicTable>("PeriodicTable3D");
		// "gui Noble Gas" presses the IMGUI toggle with that label. The log line records its
		// depth, kind, label and new state.
		scene.Do("frames 1", "gui Noble Gas");
		Assert.False(table.showNobelGas);
		Assert.Contains("[depth 10] toggle \"Noble Gas\" off", GUI.lastPass);
		// "None" clears every group flag and "All" sets them again. With melting point on and
		// Carbon hovered, the pass draws the GradientOn texture and a label holding carbon's
		// melting point.
		scene.Do("gui None", "frames 1");
		Assert.False(table.showAlkaliMetal);
		scene.Do("gui All", "gui Melting Point", "hover Carbon", "frames 1");
		Assert.True(table.showAlkaliMetal && table.meltingPoint);
		Assert.Contains(GUI.lastPass, l => l.Contains("texture GradientOn"));
		Assert.Contains(GUI.lastPass, l => l.Contains("label \"" + ChemisrtyElements.elementLookup[6].meltingPoint + "\""));
		// Ten frames after MinimizeMaximize, ySub is expected to rest at 269.
		scene.Do("send PeriodicTable3D MinimizeMaximize", "frames 10");
		Assert.Equal(269f, scene.Get<PeriodicTableGUI>("PeriodicTable3D").ySub);
	}

	[Fact]
	public void NguiPanelTogglesChecksAndPlacesTheIndicator()
	{
		Scene scene = World.Fresh();
		// The panel waits for a table manager that is not there yet.
		scene.Get("PeriodicTable3D").SetActive(false);
		// Two frames run with the table inactive, and the panel must log no error naming
		// PeriodicTableNGUI.
		scene.Frames(2);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("PeriodicTableNGUI"));
		scene.Get("PeriodicTable3D").SetActive(true);
		scene.Do("frames 2", "send AlkaliMetalsButton OnClick");
		// Clicking a group button turns its check sprite to Color.clear; a checked one is white,
		// as the boiling-point check below shows.
		Assert.Equal(Color.clear, scene.Get<UISprite>("AlkaliMetalsCheck").color);
		scene.Do("send BoilingPointButton OnClick", "hover Carbon", "frames 20");
		PtBlockManager carbon = scene.Get<PtBlockManager>("Carbon");
		Assert.Equal(Color.white, scene.Get<UISprite>("BoilingPointCheck").color);
		Assert.True(scene.Get("GradientOn").activeSelf);
		// The indicator's y is -250 + percent × 504. A percent of 0 puts it at -250, 0.5 at 2 and
		// 1 at 254.
		Assert.Equal(-250f + carbon.percent * 504f, scene.Get("Indicator").transform.localPosition.y, 3);
		Assert.Equal(carbon.currentVal + " K", scene.Get<UILabel>("IndicatorValue").text);
		// Loading the PeriodicTable special model resets the panel: no trend selected, alkali
		// metals shown again and the gradient hidden.
		scene.Do("notify LoadSpecialModel PeriodicTable", "frames 1");
		ManagePeriodicTable table = scene.Get<ManagePeriodicTable>("PeriodicTable3D");
		Assert.False(table.IsTrendSelected());
		Assert.True(table.showAlkaliMetal);
		Assert.False(scene.Get("GradientOn").activeSelf);
	}

	[Fact]
	public void PanelsSlideInAtStartWithNoDelayOnTrends()
	{
		Scene scene = World.Fresh();
		// UITweener.Update sets startTime to the first update's time plus delay. Each later frame
		// adds deltaTime / duration to the factor until it reaches 1, so with delay 0 a panel
		// reaches its `to` after one duration. The extra 0.5 s must cover that for both panels.
		scene.Frames(World.Seconds(1.5f));
		Assert.Equal(0f, scene.Get<TweenPosition>("TrendsPanel").delay);
		scene.Frames(World.Seconds(0.5f));
		Vector3 trends = scene.Get("TrendsPanel").transform.localPosition;
		Vector3 groups = scene.Get("GroupsPanel").transform.localPosition;
		Assert.Equal(scene.Get<TweenPosition>("TrendsPanel").to.x, trends.x, 3);
		Assert.Equal(scene.Get<TweenPosition>("GroupsPanel").to.x, groups.x, 3);
	}

	[Fact]
	public void PickingAnElementSetsTheAtomAndLabels()
	{
		Scene scene = World.Loaded();
		// Clicking s1b hides the periodic table. Clicking the C element then sets atomic number 6
		// and fills the four atom labels.
		scene.Do("send s1b OnClick", "frames 15");
		Assert.False(scene.Get<PeriodicTableManager>("PeriodicTable").IsShown());
		scene.Do("send C OnClick", "frames 15");
		Assert.Equal(6, scene.Get<ManageAtom>("Atom").AtomicNumber);
		Assert.Equal("12.0107", scene.Get<UILabel>("AtomicWeight").text);
		Assert.Equal("6", scene.Get<UILabel>("AtomicNumber").text);
		Assert.Equal("Carbon", scene.Get<UILabel>("AtomicName").text);
		Assert.Equal("C", scene.Get<UILabel>("AtomicSymbol").text);
		// The table-clicked notification brought the atom back.
		Assert.True(scene.Get<PeriodicTableManager>("PeriodicTable").IsShown());
	}

	[Fact]
	public void NucleusFollowsTheProtonCount()
	{
		Scene scene = World.Loaded();
		scene.Do("send C OnClick", "frames " + World.Seconds(2f));
		GameObject center = scene.Get("AtomCenter");
		Assert.Equal(6, center.GetComponentsInChildren<ProtonRepulsion>().Length);
		// Carbon ends with 6 ProtonRepulsion parts and 12 FadeAtomicBit parts under AtomCenter.
		Assert.Equal(12, center.Count<FadeAtomicBit>());
		scene.Do("send Na OnClick", "frames 1");
		// One frame after choosing sodium there are 7 protons, not 11. Ten frames later there are
		// 22 bits and at least one proton is moving.
		Assert.Equal(7, center.GetComponentsInChildren<ProtonRepulsion>().Length);
		scene.Frames(10);
		Assert.Equal(22, center.Count<FadeAtomicBit>());
		Assert.Contains(center.GetComponentsInChildren<ProtonRepulsion>(), p => p.rigidbody.velocity.magnitude > 0);
		// Back to carbon: the released particles go, the rest keep opaque materials of their own.
		scene.Do("send C OnClick", "frames " + World.Seconds(1.5f));
		ManageNucleus nucleus = center.GetComponent<ManageNucleus>();
		Material[] kept = center.GetComponentsInChildren<FadeAtomicBit>().Select(b => b.renderer.sharedMaterial).ToArray();
		Assert.Equal(12, kept.Length);
		Assert.All(kept, m => Assert.True(m != null && m.color.a == 1f));
		// The 12 kept materials plus the two prefab materials make 14 distinct ones. So no bit
		// shares a material with another bit or with a prefab, and the prefabs keep red and blue.
		Assert.Equal(14, kept.Append(nucleus.protonPrefab.renderer.sharedMaterial).Append(nucleus.neutronPrefab.renderer.sharedMaterial).Distinct().Count());
		Assert.Equal(Color.red, nucleus.protonPrefab.renderer.sharedMaterial.color);
		Assert.Equal(Color.blue, nucleus.neutronPrefab.renderer.sharedMaterial.color);
		// Losing a proton takes protonCount from 6 to 5. ForceBitsCenter then puts every remaining
		// spring-driven bit at local zero.
		GameObject lost = nucleus.LoseRandomProton();
		Assert.Equal(5, nucleus.protonCount);
		nucleus.ForceBitsCenter();
		Assert.All(center.GetComponentsInChildren<SpringController>().Where(s => s.gameObject != lost), s => Assert.Equal(Vector3.zero, s.transform.localPosition));
	}

	[Fact]
	public void ElectronShellsFillByTheRule()
	{
		Scene scene = World.Loaded();
		scene.Do("send Na OnClick", "frames " + World.Seconds(2f));
		// Sodium's 11 electrons are expected as 2 + 8 + 1, with the four outer shells empty.
		Assert.Equal(new[] { 2, 8, 1, 0, 0, 0, 0 }, scene.Get<ManageElectrons>("ElectronAxis").Shells);
		Transform axis = scene.Get("ElectronAxis").transform;
		// The s3 electron sits 8 × 0.2 = 1.6 units from the axis.
		Assert.Equal(8f * 0.2f, (scene.Get("s3").transform.position - axis.position).magnitude, 2);
		// For sodium, Orbit4 is tilted 90° and fully transparent. For element 118 below, it lies
		// flat at alpha 0.1.
		Assert.Equal(90f, scene.Get("Orbit4").transform.localEulerAngles.x, 1);
		Assert.Equal(0f, scene.Get<UISprite>("Orbit4").color.a, 3);
		// Fewer electrons than element 118: the occupied slots stay opaque, the others fade.
		Assert.Equal(new[] { 1f, 1f, 0f, 0f }, new[] { "s1", "s3", "s4", "p3x" }.Select(n => scene.Get<MeshRenderer>(n).sharedMaterial.color.a));
		scene.Do("send Og OnClick", "frames " + World.Seconds(2f));
		Assert.Equal(0f, scene.Get("Orbit4").transform.localEulerAngles.x, 1);
		Assert.Equal(0.1f, scene.Get<UISprite>("Orbit4").color.a, 3);
	}

	[Fact]
	public void ShellLabelsAndQuantumButtonsFollowEachElement()
	{
		// A label waits for an electron axis that is not there yet.
		Scene scene = World.Fresh();
		scene.Frames(1);
		GameObject axis = scene.Get("ElectronAxis");
		axis.name = "Later";
		GameObject label = (GameObject)Object.Instantiate(scene.Get("Shell2Count"));
		// The copied label runs two frames while no object is named ElectronAxis, and must log no
		// ShellCountUpdate error.
		scene.Frames(2);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("ShellCountUpdate"));
		axis.name = "ElectronAxis";
		scene.Do("set Atom ManageAtom.AtomicNumber 6", "frames 3");
		// After the axis gets its name back and the atomic number is set to 6, the copied
		// Shell2Count label shows carbon's second shell: 6 = 2 + 4.
		Assert.Equal("4", label.GetComponent<UILabel>().text);
		scene = World.Loaded();
		scene.Do("send C OnClick", "frames 3");
		Assert.Equal(new[] { "2", "4", "0" }, new[] { 1, 2, 3 }.Select(n => scene.Get<UILabel>("Shell" + n + "Count").text));
		// For carbon, p2yb and p2zd are enabled but p2zb is not. Sodium enables p2zb and s3b and
		// leaves s3d disabled.
		Assert.True(scene.Get<UIButton>("p2yb").isEnabled);
		Assert.False(scene.Get<UIButton>("p2zb").isEnabled);
		Assert.True(scene.Get<UIButton>("p2zd").isEnabled);
		scene.Do("send Na OnClick", "frames 3");
		Assert.Equal(new[] { "2", "8", "1" }, new[] { 1, 2, 3 }.Select(n => scene.Get<UILabel>("Shell" + n + "Count").text));
		Assert.True(scene.Get<UIButton>("p2zb").isEnabled);
		Assert.True(scene.Get<UIButton>("s3b").isEnabled);
		Assert.False(scene.Get<UIButton>("s3d").isEnabled);
	}

	[Fact]
	public void NucleusShellScalesColoursAndFades()
	{
		Scene scene = World.Loaded();
		scene.Do("send C OnClick", "frames 3");
		ManageAtomicShell shell = scene.Get<ManageAtomicShell>("NucleusShell");
		Material mat = shell.renderer.sharedMaterial;
		// The shell's scale is scaleCurve sampled at 12, and its rim colour is the element's
		// colour.
		Assert.Equal(shell.scaleCurve.Evaluate(12f), shell.transform.localScale.x, 4);
		Assert.Equal(ChemisrtyElements.elementLookup[6].color, mat.GetColor("_RimColor"));
		scene.Do("send NucleusShell IsSelected", "frames 15");
		// Fifteen frames after IsSelected the opacity is near 1. Fifteen frames after IsNormal it
		// is near 0, and every bit gathered before that has been destroyed; Unity's overloaded ==
		// makes a destroyed one equal null.
		Assert.InRange(mat.GetFloat("_Opacity"), 0.9f, 1f);
		FadeAtomicBit[] bits = scene.Get("AtomCenter").GetComponentsInChildren<FadeAtomicBit>();
		scene.Do("send NucleusShell IsNormal", "frames 15");
		Assert.InRange(mat.GetFloat("_Opacity"), 0f, 0.1f);
		Assert.All(bits, b => Assert.True(b == null));
		// The table hidden by s1b comes back once the AtomicSandboxRoot special model loads.
		scene.Do("send s1b OnClick", "frames 15", "notify LoadSpecialModel AtomicSandboxRoot", "frames 15");
		Assert.True(scene.Get<PeriodicTableManager>("PeriodicTable").IsShown());
	}

	[Fact]
	public void OrbitalCloudIsComputedShownCutAndSaved()
	{
		Scene scene = World.Loaded();
		Orbitals orbitals = scene.Get<Orbitals>("OrbitalRef");
		Assert.False(scene.Get("LoadingOverlay").activeSelf);
		Assert.Equal(118, scene.Get<ManageAtom>("Atom").AtomicNumber);
		// A loaded scene starts at element 118 with the overlay off, and every cloud already holds
		// specks. The shell name is the failure message.
		Assert.All(orbitals.cloudList, c => Assert.True(c.GetSpeckCount() > 0, c.myShell.ToString()));
		orbitals.ShowCloud(Orbitals.ShowShell.p2x);
		scene.Frames(World.Seconds(1f));
		ParticleSystem ps = orbitals.particleSystem;
		int whole = ps.particleCount;
		Assert.True(whole > 0);
		// The specks hold world positions already and are drawn where they are.
		ParticleSystem.Particle[] all = new ParticleSystem.Particle[whole];
		ps.GetParticles(all);
		// Particle positions must equal the speck positions one for one and in order. The orbital
		// object's x scale is the cloud's scaleSize × 2.5.
		Assert.Equal(orbitals.currentCloud.GetSpecks().Select(s => s._myPosition), all.Select(p => p.position));
		Assert.Equal(orbitals.currentCloud.scaleSize * 2.5f, orbitals.transform.localScale.x, 3);
		scene.Do("set OrbitalRef Orbitals.crossSectionX true");
		ParticleSystem.Particle[] cut = new ParticleSystem.Particle[ps.particleCount];
		ps.GetParticles(cut);
		// The X cross-section keeps only particles with x ≤ 0, so at least one is dropped and at
		// least one kept.
		Assert.InRange(cut.Length, 1, whole - 1);
		Assert.All(cut, p => Assert.True(p.position.x <= 0));
		scene.Do("send C OnClick", "frames " + World.Seconds(1f));
		ps.GetParticles(cut = new ParticleSystem.Particle[ps.particleCount]);
		// Choosing another element fades every particle of the shown cloud to alpha 0.
		Assert.All(cut, p => Assert.Equal(0f, p.color.a, 3));
		string dir = System.IO.Directory.CreateTempSubdirectory().FullName;
		System.IO.Directory.CreateDirectory(dir + "/Chemistry/Data");
		Application.dataPath = dir;
		// Application.dataPath is pointed at a new temp folder, and the test creates the
		// Chemistry/Data folder before the call. The written XML must include the last shell, p7z.
		orbitals.SerializeCloudData();
		Assert.Contains("<myShell>p7z</myShell>", System.IO.File.ReadAllText(dir + "/Chemistry/Data/orbitalData.xml"));
	}

	[Fact]
	public void QuantumButtonAndElectronShowAnOrbital()
	{
		Scene scene = World.Loaded();
		Orbitals orbitals = scene.Get<Orbitals>("OrbitalRef");
		scene.Do("send p3xb OnClick", "frames " + World.Seconds(1f));
		Assert.Equal(Orbitals.ShowShell.p3x, orbitals.currentShell);
		// A p orbital is shown with threshold 0.001 and hides the table. The s1 electron below
		// gives 0.01, shrinks the atom to 0.001 and shows TableOverlay.
		Assert.Equal(0.001f, orbitals.threshold);
		Assert.False(scene.Get<PeriodicTableManager>("PeriodicTable").IsShown());
		scene.Do("send s1 OnClick", "frames " + World.Seconds(1f));
		Assert.Equal(Orbitals.ShowShell.s1, orbitals.currentShell);
		Assert.Equal(0.01f, orbitals.threshold);
		Assert.Equal(0.001f, scene.Get("Atom").transform.localScale.x, 4);
		Assert.True(scene.Get("TableOverlay").activeSelf);
	}

	[Fact]
	public void SwitchingViewsLocksAndUnlocks()
	{
		Scene scene = World.Loaded();
		scene.Do("send QuantumEnable OnClick", "send s1b OnClick", "frames 15");
		// The quantum view shrinks the atom to 0.001, shows TableOverlay and OrbitalNucleus, and
		// disables every mesh renderer in the atom.
		Assert.Equal(0.001f, scene.Get("Atom").transform.localScale.x, 4);
		Assert.True(scene.Get("TableOverlay").activeSelf);
		Assert.True(scene.Get("OrbitalNucleus").activeSelf);
		Assert.All(scene.Get("Atom").GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
		scene.Do("send PeriodicEnable OnClick", "send C OnClick", "frames 15");
		// The periodic view turns the quantum toggle off and undoes each of those changes.
		Assert.False(scene.Get<UIToggle>("QuantumEnable").value);
		Assert.Equal(1f, scene.Get("Atom").transform.localScale.x, 4);
		Assert.True(scene.Get("QuantumOverlay").activeSelf);
		Assert.False(scene.Get("TableOverlay").activeSelf);
		Assert.False(scene.Get("OrbitalNucleus").activeSelf);
		Assert.All(scene.Get("Atom").GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
	}

	[Fact]
	public void SpecialModelShowsItsObjectAndHidesTheOthers()
	{
		Scene scene = World.Fresh();
		scene.Do("frames 1", "set AnatomyRoot Transform.position 1,2,3");
		scene.Do("notify LoadSpecialModel PeriodicTable");
		Assert.False(scene.Get("AtomSandbox_FullPrefabGO").activeSelf);
		Assert.True(scene.Get("PeriodicTable3D").activeSelf);
		scene.Do("notify LoadSpecialModel AtomicSandboxRoot");
		Assert.True(scene.Get("AtomSandbox_FullPrefabGO").activeSelf);
		Assert.False(scene.Get("PeriodicTable3D").activeSelf);
		// AnatomyRoot was moved to 1,2,3 and ResetAnatomyRoot puts it back at zero. The sandbox
		// model also sets focus distance 40 and reset angles 12, 180, 0.
		Assert.Equal(Vector3.zero, scene.Get("AnatomyRoot").transform.position);
		Assert.Equal(40f, RenrelorCommon.FocusCamera.use.distance);
		Assert.Equal(new Vector3(12f, 180f, 0f), RenrelorCommon.FocusCamera.use.currentResetEuler);
	}

	[Fact]
	public void TempAnatomyRootHandsItsChildrenOver()
	{
		Scene scene = World.Fresh();
		scene.Frames(World.Seconds(8f));
		// Within 8 s, Model Part 1 has been moved under AnatomyRoot, and the _TempAnatomyRoot
		// object keeps its name.
		Assert.Equal("AnatomyRoot", scene.Get("Model Part 1").transform.parent.name);
		Assert.Equal("_TempAnatomyRoot", scene.Get<TempAnatomyRoot>("_TempAnatomyRoot").name);
	}

	[Fact]
	public void LicenceNoticeStaysWithNoKey()
	{
		Scene scene = World.Fresh();
		scene.Frames(3);
		// HasValidHardwareKey always returns false here. So the depth-0 notice label and the
		// 1024×768 background must be drawn, and the checker object must remain.
		Assert.False(CyberCommon.LocalKeyController.use.HasValidHardwareKey());
		Assert.Contains(GUI.lastPass, l => l.StartsWith("[depth 0] label") && l.Contains("License not found."));
		Assert.Contains("[depth 0] texture LicenseBackground at 0,0 size 1024x768", GUI.lastPass);
		Assert.NotNull(scene.Get("_ApplicationRoot_LicenseChecker"));
	}

	[Fact]
	public void StereoCamerasFollowTheHead()
	{
		Scene scene = World.Fresh();
		ZSCore core = scene.Get<ZSCore>("ZSCore");
		scene.Frames(1);
		Vector3 head = core.headPosition;
		// ConvertFromRightToLeft negates z, so the final camera sits at the head with z flipped:
		// 0, 0.345, -0.41 with the default head.
		Assert.Equal(new Vector3(head.x, head.y, -head.z), scene.Get("ZSFinalCamera").transform.localPosition);
		// With headEuler zero the head rotation is identity, so the right eye is offset by +0.5 ×
		// 0.06 = 0.03 in x. Swapping eyes puts that camera at -0.03 instead.
		Assert.Equal(head.x + core.eyeSeparation / 2, scene.Get("ZSRightCamera").transform.localPosition.x, 4);
		scene.Do("set ZSCore ZSCore.eyesSwapped true", "frames 1");
		Assert.Equal(head.x - core.eyeSeparation / 2, scene.Get("ZSRightCamera").transform.localPosition.x, 4);
		Assert.False(scene.Get<Camera>("ZSFinalCamera").enabled);
		Vector3 before = scene.Get("ZSpaceCenter").transform.position;
		scene.Do("set ApplicationRoot VRController.enableStereoscopic true", "set ZSpaceTest testZSpace.offset 0.5,0.5", "frames 1");
		Assert.NotEqual(before, scene.Get("ZSpaceCenter").transform.position);
		// A viewer scale of 0 shrinks any offset to the viewport's origin.
		scene.Do("set ZSCore ZSCore.viewerScale 0", "frames 1");
		Vector3 scaled = scene.Get("ZSpaceCenter").transform.position;
		scene.Do("set ZSCore ZSCore.viewerScale 1", "set ZSpaceTest testZSpace.offset 0,0", "frames 1");
		// With viewerScale 0, the 0.5,0.5 offset must land where a zero offset at scale 1 does.
		Assert.Equal(scene.Get("ZSpaceCenter").transform.position, scaled);
		scene.Do("key 2");
		// Key 2 selects the zSpace hardware platform.
		Assert.Equal(RenrelorCommon.ApplicationVariables.HardwarePlatform.zSpace, RenrelorCommon.ApplicationVariables.use.hardwarePlatform);
		int raised = 0;
		tmpZspaceFlag.use.OnzSpaceFlagChange += on => raised++;
		tmpZspaceFlag.use.isZSpace = true;
		tmpZspaceFlag.use.isZSpace = true;
		// Setting isZSpace to the same value twice raises OnzSpaceFlagChange once, so the event
		// fires only on a change.
		Assert.Equal(1, raised);
	}

	[Fact]
	public void DraggingOrbitsTheCameraAndLight()
	{
		Scene scene = World.Fresh();
		scene.Do("frames 1", "drag 10 0");
		Transform cam = scene.Get("Main Camera").transform;
		Assert.Equal(40f, cam.position.magnitude, 3);
		// A 10-unit drag leaves the camera 40 units out with z = -40 × cos 40° ≈ -30.64. The light
		// sits at the camera's position.
		Assert.Equal(-40f * Mathf.Cos(40f * Mathf.PI / 180f), cam.position.z, 3);
		Assert.Equal(cam.position, scene.Get("CameraLight").transform.position);
	}

	[Fact]
	public void SpriteBlinksThreeTimes()
	{
		Scene scene = World.Fresh();
		UISprite sprite = scene.Get<UISprite>("BlinkSprite");
		int blinks = 0;
		bool shown = true;
		for (int i = 0; i < World.Seconds(5f); i++)
		{
			scene.Frames(1);
			// A blink counts when a shown sprite drops below alpha 0.001. It counts as shown again
			// only above 0.999, so one fade is never counted twice.
			if (shown && sprite.color.a < 0.001f)
				blinks++;
			shown = shown ? sprite.color.a > 0.001f : sprite.color.a > 0.999f;
		}
		// Five seconds hold exactly three blinks, and the sprite ends fully opaque.
		Assert.Equal(3, blinks);
		Assert.Equal(1f, sprite.color.a);
	}

	[Fact]
	public void BitmapTextIsAsWideAsItsAdvances()
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		Texture2D tex = scene.Get<CustomFontRenderer>("FontRenderer").RenderStringToTexture("Hi");
		// The rendered texture is exactly as wide as the advances of 'H' and 'i' together and one
		// line height tall.
		Assert.Equal(FontRules.Advance('H') + FontRules.Advance('i'), tex.width);
		Assert.Equal(FontRules.LineHeight, tex.height);
	}
}
