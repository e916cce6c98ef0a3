/*
 * These tests check the scene's rules by building a fresh scene, driving it with typed commands,
 * frame steps or direct field writes, and then reading component state back. FontRules reads the
 * font descriptor once, and the font test uses it to work out expected widths and glyph rows. Some
 * tests change shared static data, such as the element lookup, so they depend on tests running one
 * at a time.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

static class FontRules
{
	/// <summary>
	/// This is read once, on first use of FontRules, and each member below re-parses it with a
	/// regex on every call.
	/// </summary>
	static readonly string text = System.IO.File.ReadAllText(Scene.FindDataPath() + "/Resources/font.fnt");

	/// <summary>
	/// If the key is missing, Groups[1].Value is empty and int.Parse throws FormatException.
	/// </summary>
	public static int LineHeight { get { return int.Parse(Regex.Match(text, @"lineHeight=(\d+)").Groups[1].Value); } }

	public static int Advance(char c)
	{
		// The space after the id keeps id=6 from matching id=65. Because '.' stops at a newline,
		// xadvance is taken from that glyph's own line; for '?' the pattern starts "char id=63 ".
		return int.Parse(Regex.Match(text, @"char id=" + (int)c + @" .*xadvance=(\d+)").Groups[1].Value);
	}
}

// The rules, branches and error paths the jobs rest on.
public class RuleTests
{
	/// <summary>
	/// Each array lists the electrons per shell, from first to seventh, for the given atomic
	/// number.
	/// </summary>
	[Theory]
	[InlineData(19, new[] { 2, 8, 8, 1, 0, 0, 0 })]   // K: the fourth shell starts before the third is full
	[InlineData(24, new[] { 2, 8, 13, 1, 0, 0, 0 })]  // Cr
	[InlineData(29, new[] { 2, 8, 18, 1, 0, 0, 0 })]  // Cu: no special case, the formula caps the third shell
	[InlineData(46, new[] { 2, 8, 18, 18, 0, 0, 0 })] // Pd: no key for 46
	[InlineData(57, new[] { 2, 8, 18, 18, 9, 2, 0 })] // La
	[InlineData(64, new[] { 2, 8, 18, 25, 9, 2, 0 })] // Gd
	[InlineData(78, new[] { 2, 8, 18, 32, 17, 1, 0 })] // Pt
	[InlineData(103, new[] { 2, 8, 18, 32, 32, 8, 3 })] // Lr
	public void ShellsFillByTheRuleAndItsSpecialCases(int electrons, int[] shells)
	{
		Scene scene = World.Fresh();
		// Frames pass after the atomic number is set, so that Shells is recomputed before it is
		// read.
		scene.Do("set Atom ManageAtom.AtomicNumber " + electrons, "frames 2");
		Assert.Equal(shells, scene.Get<ManageElectrons>("ElectronAxis").Shells);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(2, 1)]
	[InlineData(3, 2)]
	[InlineData(8, 4)]
	[InlineData(9, 5)]
	[InlineData(18, 9)]
	[InlineData(19, 10)]
	[InlineData(32, 16)]
	[InlineData(33, 0)]
	public void QuantumButtonsEnabledPerElectronCount(int electrons, int orbitals)
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		// Only the fourth shell holds electrons, so only its buttons are counted. For example, 9
		// electrons expects 5 enabled "b" buttons and 11 enabled "d" buttons.
		scene.Get<ManageElectrons>("ElectronAxis").Shells = new[] { 0, 0, 0, electrons, 0, 0, 0 };
		scene.Get<QuantumManager>("QuantumInfo").RefreshButtons();
		string[] shell4 = System.Enum.GetNames(typeof(Orbitals.ShowShell)).Where(n => n.Contains("4")).ToArray();
		// This confirms that exactly 16 enum names contain "4", so the counts below are measured
		// against a fixed set.
		Assert.Equal(16, shell4.Length);
		Assert.Equal(orbitals, shell4.Count(n => scene.Get<UIButton>(n + "b").isEnabled));
		Assert.Equal(16 - orbitals, shell4.Count(n => scene.Get<UIButton>(n + "d").isEnabled));
	}

	[Fact]
	public void TrendRangeLeavesOutNoDataAndTheSameTrendAgainClearsIt()
	{
		Scene scene = World.Fresh();
		// Twenty frames let the trend animation settle before percents and scales are read.
		scene.Do("frames 1", "send ElectronAffinityButton OnClick", "frames 20");
		PtBlockManager[] blocks = scene.Get("PeriodicTable3D").GetComponentsInChildren<PtBlockManager>().Where(b => b.atomicNumber > 0).ToArray();
		// Percents below zero are mapped to 2 so that the -1 no-data marker cannot be the minimum;
		// the real data must then span exactly 0 to 1.
		Assert.Equal(0f, blocks.Min(b => b.percent < 0 ? 2 : b.percent));
		Assert.Equal(1f, blocks.Max(b => b.percent));
		// An element with a negative affinity in the lookup has no data, and its block is expected
		// to fall back to -1 and a z scale of 0.5.
		PtBlockManager noData = blocks.First(b => ChemisrtyElements.elementLookup[b.atomicNumber].electronAffinity < 0);
		Assert.Equal(-1f, noData.percent);
		Assert.Equal(0.5f, noData.transform.localScale.z, 3);
		// Clicking the same trend a second time clears it, which resets every percent to -1.
		scene.Do("send ElectronAffinityButton OnClick", "frames 20");
		Assert.False(scene.Get<ManagePeriodicTable>("PeriodicTable3D").IsTrendSelected());
		Assert.All(blocks, b => Assert.Equal(-1f, b.percent));
		Assert.All(blocks.Where(b => b.isEnabled), b => Assert.Equal(0.5f, b.transform.localScale.z, 3));
	}

	[Fact]
	public void ElementStaysWhileAnyOfItsGroupsIsShown()
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		// Carbon is given a second group here. This writes to the static lookup, so the change
		// outlives this test.
		ChemisrtyElements.elementLookup[6].isHalogen = true;
		PtBlockManager carbon = scene.Get<PtBlockManager>("Carbon");
		// Hiding other non-metals leaves carbon shown through the halogen group, and hiding
		// halogens as well turns it off.
		scene.Do("send OtherNonMetalsButton OnClick");
		Assert.True(carbon.isEnabled);
		scene.Do("send HalogensButton OnClick");
		Assert.False(carbon.isEnabled);
		scene.Do("send AllGroupsButton OnClick");
		Assert.True(carbon.isEnabled);
		scene.Do("send NoGroupsButton OnClick");
		Assert.All(scene.Get("PeriodicTable3D").GetComponentsInChildren<PtBlockManager>().Where(b => b.atomicNumber > 0), b => Assert.False(b.isEnabled));
	}

	[Fact]
	public void CrossSectionsExcludeEachOther()
	{
		Orbitals orbitals = World.Fresh().Get<Orbitals>("OrbitalRef");
		// Setting one cross-section clears the one set before it, so only the last one stays true.
		orbitals.crossSectionX = true;
		orbitals.crossSectionY = true;
		Assert.False(orbitals.crossSectionX);
		orbitals.crossSectionZ = true;
		Assert.False(orbitals.crossSectionY);
		Assert.True(orbitals.crossSectionZ);
	}

	/// <summary>
	/// The digit in the button name picks the threshold: 1 gives 0.01, 3 and 4 give 0.001, 5 and 6
	/// give 0.0005, and 7 gives 1e-7.
	/// </summary>
	[Theory]
	[InlineData("s1b", 0.01f)]
	[InlineData("p3xb", 0.001f)]
	[InlineData("d4xyb", 0.001f)]
	[InlineData("s5b", 0.0005f)]
	[InlineData("d6z2b", 0.0005f)]
	[InlineData("p7zb", 0.0000001f)]
	public void ThresholdFollowsTheShellDigit(string button, float threshold)
	{
		Scene scene = World.Fresh();
		scene.Do("frames 1", "send " + button + " OnClick");
		Assert.Equal(threshold, scene.Get<Orbitals>("OrbitalRef").threshold);
	}

	[Fact]
	public void FontFallsBackToQuestionMarkAndMapsRows()
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		CustomFontRenderer font = scene.Get<CustomFontRenderer>("FontRenderer");
		// The font has no glyph for é, so '?' is drawn in its place and a one-character texture is
		// as wide as the advance of '?'.
		Assert.Equal(FontRules.Advance('?'), font.RenderStringToTexture("\u00e9").width);
		// A page with a known pattern: each row's red is its row number over 255.
		Texture2D loaded = ((System.Collections.Generic.Dictionary<int, Texture2D>)typeof(CustomFontRenderer)
			.GetField("pages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(font))[0];
		// Every pixel's red channel encodes its texture row, so each sampled value shows which
		// source row it came from.
		for (int y = 0; y < loaded.height; y++)
			for (int x = 0; x < loaded.width; x++)
				loaded.SetPixel(x, y, new Color(y / 255f, 0, 0, 1));
		// The groups are x, y, width, height, xoffset and yoffset, in that order, for 'A' (id 65).
		Match glyph = Regex.Match(System.IO.File.ReadAllText(Scene.FindDataPath() + "/Resources/font.fnt"), @"char id=65 x=(\d+) y=(\d+) width=(\d+) height=(\d+) xoffset=(-?\d+) yoffset=(\d+)");
		int gy = int.Parse(glyph.Groups[2].Value), h = int.Parse(glyph.Groups[4].Value), yOff = int.Parse(glyph.Groups[6].Value);
		Texture2D tex = font.RenderStringToTexture("A");
		for (int row = 0; row < h; row++)
		{
			// The descriptor counts y from the top while texture rows count from the bottom. With
			// a height of 256, gy of 10 and row 0, this gives 245.
			int sourceRow = loaded.height - 1 - (gy + row);
			// The destination is flipped within the line height after the y offset. With a line
			// height of 32, yOff of 4 and row 0, this gives 27.
			int destRow = FontRules.LineHeight - 1 - (row + yOff);
			Assert.Equal(sourceRow / 255f, tex.GetPixel(int.Parse(glyph.Groups[5].Value) + 1, destRow).r, 4);
		}
	}

	[Fact]
	public void FadeAtomicBitGuardsItsHiddenAndShownStates()
	{
		Scene scene = World.Fresh();
		// A copy is faded and deleted so that the scene's own Proton survives.
		GameObject bit = (GameObject)Object.Instantiate(scene.Get("Proton"));
		FadeAtomicBit fade = bit.GetComponent<FadeAtomicBit>();
		Material mat = bit.renderer.material;
		Color start = mat.color;
		fade.StartCoroutine(fade.FadeOut(0.5f));
		scene.Frames(15);
		Assert.Equal(start, mat.color);
		fade.StartCoroutine(fade.FadeIn(0.5f));
		scene.Frames(15);
		Assert.Equal(1f, mat.color.a);
		Assert.Equal("Specular", mat.shader.name);
		fade.HideInstantly();
		Assert.Equal(0f, mat.color.a);
		fade.StartCoroutine(fade.FadeOut(0.5f));
		// The shader switches to transparent as soon as FadeOut starts, before any frame runs.
		Assert.Equal("Transparent/Specular", mat.shader.name);
		fade.ShowInstantly();
		Assert.Equal(1f, mat.color.a);
		fade.StartCoroutine(fade.FadeAndDelete(0.5f));
		scene.Frames(15);
		// Unity's == treats a destroyed object as null.
		Assert.True(bit == null);
	}

	[Fact]
	public void AtomicShellIgnoresCallsThatDoNotChangeItsState()
	{
		Scene scene = World.Fresh();
		scene.Do("set Atom ManageAtom.AtomicNumber 6", "frames 2");
		Material mat = scene.Get("NucleusShell").renderer.sharedMaterial;
		// IsNormal while already normal leaves the opacity at 0; only a change from selected back
		// to normal raises it to about 1.
		scene.Do("send NucleusShell IsNormal", "frames 15");
		Assert.Equal(0f, mat.GetFloat("_Opacity"));
		scene.Do("send NucleusShell IsSelected", "frames 2", "send NucleusShell IsNormal", "frames 15");
		Assert.InRange(mat.GetFloat("_Opacity"), 0.9f, 1f);
		scene.Do("send NucleusShell IsHigh");
		// When highlighted, the rim color is the element's color inverted against white.
		Assert.Equal(Color.white - ChemisrtyElements.elementLookup[6].color, mat.GetColor("_RimColor"));
	}

	[Fact]
	public void AnatomyRootIsMadeWhenNoneIsTagged()
	{
		Scene scene = World.Fresh();
		scene.Get("AnatomyRoot").tag = "Untagged";
		// Seconds turns the eight seconds into frames: ceil(8 / Step) plus one.
		scene.Frames(World.Seconds(8f));
		GameObject temp = scene.Get("TempAnatomyRoot");
		Assert.Equal("AnatomyRoot", temp.tag);
		// The static use now refers to the new root, and the new root is given two children.
		Assert.Same(temp.GetComponent<RenrelorAnatomy.AnatomyRoot>(), RenrelorAnatomy.AnatomyRoot.use);
		Assert.Equal(2, temp.transform.children.Count);
	}

	[Fact]
	public void ModelNameThatIsNotAStringIsAnError()
	{
		Scene scene = World.Fresh();
		scene.Frames(1);
		// The integer payload stands where a model name string is expected. The cast failure is
		// recorded in Engine.errors rather than thrown, and the full prefab stays active.
		NotificationCenter.DefaultCenter().PostNotification(null, "LoadSpecialModel", 5);
		Assert.Contains(Engine.errors, e => e.StartsWith("InvalidCastException in LoadSpecial.LoadSpecialModel"));
		Assert.True(scene.Get("AtomSandbox_FullPrefabGO").activeSelf);
	}
}
