/*
 * Keeps two parallel button sets, 'b' and 'd', for shells 1 to 7. Awake finds every button by name
 * and groups the buttons by shell. RefreshButtons reads each shell's electron count from
 * ManageElectrons and turns it into a count of occupied orbitals. It enables that many 'b' buttons
 * and disables the matching 'd' buttons, leaving the rest the other way round. ShellCountUpdate
 * calls RefreshButtons whenever a count changes, and Awake must have filled the arrays first.
 * LockButtons toggles an overlay.
 */
using UnityEngine;

public class QuantumManager : MonoBehaviour
{
	private GameObject _gOverlay;
	private GameObject _gButtons;
	private ManageElectrons _kElectronManager;

	/// <summary>
	/// The array sizes per shell are 1, 4, 9, 16, 16, 9 and 4, matching the orbitals listed for
	/// each shell in Awake. For example, shell 4 has one s, three p, five d and seven f.
	/// </summary>
	UIButton[] _uiButtons1b;
	UIButton[] _uiButtons2b;
	UIButton[] _uiButtons3b;
	UIButton[] _uiButtons4b;
	UIButton[] _uiButtons5b;
	UIButton[] _uiButtons6b;
	UIButton[] _uiButtons7b;

    /// <summary>
    /// Each 'd' array mirrors the 'b' array of the same shell slot for slot, so index i in both
    /// refers to the same orbital.
    /// </summary>
    UIButton[] _uiButtons1d;
    UIButton[] _uiButtons2d;
    UIButton[] _uiButtons3d;
    UIButton[] _uiButtons4d;
    UIButton[] _uiButtons5d;
    UIButton[] _uiButtons6d;
    UIButton[] _uiButtons7d;

	void Start()
	{
		_gButtons = GameObject.Find( "QuantumButtons" );
		_gOverlay = GameObject.Find( "QuantumOverlay" );
		_kElectronManager = GameObject.Find( "ElectronAxis" ).GetComponent<ManageElectrons>();
		_gButtons.SetActive( true );
	}

	/// <summary>
	/// Awake runs before any Start for objects active at scene load, so the arrays are filled
	/// before other scripts' Start. GameObject.Find returns only active objects, so all 118 buttons
	/// must be active at this point.
	/// </summary>
	void Awake()
	{
		// Order matters. The running index below cuts this list into shells at 1, 5, 14, 30, 46,
		// 55 and 59. Names must therefore stay grouped by shell, with s, then p, d and f in each
		// shell.
		string[] buttonNames1b = { "s1b", "s2b", "p2xb", "p2yb", "p2zb", "s3b", "p3xb", "p3yb", "p3zb", "d3xyb", "d3xzb", "d3yzb", "d3x2y2b", "d3z2b", "s4b", 
		                      		"p4xb", "p4yb", "p4zb", "d4xyb", "d4xzb", "d4yzb", "d4x2y2b", "d4z2b", "f4xb", "f4yb", "f4zb", "f4z_yb", "f4z_xb",  "f4x_yb",  "f4xyzb",
									"s5b", "p5xb", "p5yb", "p5zb", "d5xyb", "d5xzb", "d5yzb", "d5x2y2b", "d5z2b", "f5xb", "f5yb", "f5zb", "f5z_yb", "f5z_xb", "f5x_yb", "f5xyzb",
									"s6b","p6xb", "p6yb", "p6zb", "d6xyb", "d6xzb", "d6yzb", "d6x2y2b", "d6z2b", "s7b", "p7xb", "p7yb", "p7zb"
								  };
		string[] buttonNames1d = { "s1d", "s2d", "p2xd", "p2yd", "p2zd", "s3d", "p3xd", "p3yd", "p3zd", "d3xyd", "d3xzd", "d3yzd", "d3x2y2d", "d3z2d", "s4d", 
			"p4xd", "p4yd", "p4zd", "d4xyd", "d4xzd", "d4yzd", "d4x2y2d", "d4z2d", "f4xd", "f4yd", "f4zd", "f4z_yd", "f4z_xd",  "f4x_yd",  "f4xyzd",
			"s5d", "p5xd", "p5yd", "p5zd", "d5xyd", "d5xzd", "d5yzd", "d5x2y2d", "d5z2d", "f5xd", "f5yd", "f5zd", "f5z_yd", "f5z_xd", "f5x_yd", "f5xyzd",
			"s6d","p6xd", "p6yd", "p6zd", "d6xyd", "d6xzd", "d6yzd", "d6x2y2d", "d6z2d", "s7d", "p7xd", "p7yd", "p7zd"
		};

		_uiButtons1b = new UIButton[1];
		_uiButtons2b = new UIButton[4];
		_uiButtons3b = new UIButton[9];
		_uiButtons4b = new UIButton[16];
		_uiButtons5b = new UIButton[16];
		_uiButtons6b = new UIButton[9];
		_uiButtons7b = new UIButton[4];

        _uiButtons1d = new UIButton[1];
        _uiButtons2d = new UIButton[4];
        _uiButtons3d = new UIButton[9];
        _uiButtons4d = new UIButton[16];
        _uiButtons5d = new UIButton[16];
        _uiButtons6d = new UIButton[9];
        _uiButtons7d = new UIButton[4];

		// Worked example: index 7 ('p3yb') falls in 5 to 13 and lands in _uiButtons3b[2]; index 30
		// ('s5b') lands in _uiButtons5b[0].
		int count = 0;
		foreach ( string name in buttonNames1b )
		{
			if ( count < 1 )
				_uiButtons1b[count] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 5 )
				_uiButtons2b[count-1] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 14 )
				_uiButtons3b[count-5] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 30 )
				_uiButtons4b[count-14] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 46 )
				_uiButtons5b[count-30] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 55 )
				_uiButtons6b[count-46] = GameObject.Find( name ).GetComponent<UIButton>();
			else if ( count < 59 )
				_uiButtons7b[count-55] = GameObject.Find( name ).GetComponent<UIButton>();

			count++;
		}
        // The index is reset so the 'd' names are cut at the same boundaries and line up with the
        // 'b' slots.
        count = 0;
        foreach (string name in buttonNames1d)
        {
            if (count < 1)
                _uiButtons1d[count] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 5)
                _uiButtons2d[count - 1] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 14)
                _uiButtons3d[count - 5] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 30)
                _uiButtons4d[count - 14] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 46)
                _uiButtons5d[count - 30] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 55)
                _uiButtons6d[count - 46] = GameObject.Find(name).GetComponent<UIButton>();
            else if (count < 59)
                _uiButtons7d[count - 55] = GameObject.Find(name).GetComponent<UIButton>();

            count++;
        }
	}

	/// <summary>
	/// First resets every shell to all 'b' disabled and all 'd' enabled. Then it flips only the
	/// first N buttons of each shell, which relies on the s, p, d, f order built in Awake.
	/// </summary>
	public void RefreshButtons()
	{
		_uiButtons1b[0].isEnabled = false;
        _uiButtons1d[0].isEnabled = true;
		for ( int i = 0; i < 4; i++ )
        {
			_uiButtons2b[i].isEnabled = false;
            _uiButtons2d[i].isEnabled = true;
        }
		for ( int i = 0; i < 9; i++ )
        {
			_uiButtons3b[i].isEnabled = false;
            _uiButtons3d[i].isEnabled = true;
        }
		for ( int i = 0; i < 16; i++ )
        {
			_uiButtons4b[i].isEnabled = false;
            _uiButtons4d[i].isEnabled = true;
        }
		for ( int i = 0; i < 16; i++ )
        {
			_uiButtons5b[i].isEnabled = false;
            _uiButtons5d[i].isEnabled = true;
        }
		for ( int i = 0; i < 9; i++ )
        {
			_uiButtons6b[i].isEnabled = false;
            _uiButtons6d[i].isEnabled = true;
        }
		for ( int i = 0; i < 4; i++ )
        {
			_uiButtons7b[i].isEnabled = false;
            _uiButtons7d[i].isEnabled = true;
        }

		// For example, a shell count of 10 gives 6, so that shell's s, three p and first two d
		// buttons switch to the 'b' side.
		int count1 = _SolveSuborbitals( _kElectronManager.GetShellCount(1) );
		int count2 = _SolveSuborbitals( _kElectronManager.GetShellCount(2) );
		int count3 = _SolveSuborbitals( _kElectronManager.GetShellCount(3) );
		int count4 = _SolveSuborbitals( _kElectronManager.GetShellCount(4) );
		int count5 = _SolveSuborbitals( _kElectronManager.GetShellCount(5) );
		int count6 = _SolveSuborbitals( _kElectronManager.GetShellCount(6) );
		int count7 = _SolveSuborbitals( _kElectronManager.GetShellCount(7) );


		for ( int i = 0; i < count1; i++ )
        {
			_uiButtons1b[i].isEnabled = true;
			_uiButtons1d[i].isEnabled = false;
        }
		for ( int i = 0; i < count2; i++ )
        {
			_uiButtons2b[i].isEnabled = true;
			_uiButtons2d[i].isEnabled = false;
        }
		for ( int i = 0; i < count3; i++ )
        {
			_uiButtons3b[i].isEnabled = true;
			_uiButtons3d[i].isEnabled = false;
        }
		for ( int i = 0; i < count4; i++ )
        {
			_uiButtons4b[i].isEnabled = true;
			_uiButtons4d[i].isEnabled = false;
        }
		for ( int i = 0; i < count5; i++ )
        {
			_uiButtons5b[i].isEnabled = true;
			_uiButtons5d[i].isEnabled = false;
        }
		for ( int i = 0; i < count6; i++ )
        {
			_uiButtons6b[i].isEnabled = true;
			_uiButtons6d[i].isEnabled = false;
        }
		for ( int i = 0; i < count7; i++ )
        {
			_uiButtons7b[i].isEnabled = true;
            _uiButtons7d[i].isEnabled = false;
        }
	}

	/// <summary>
	/// Maps a shell's electron count to a number of orbitals: 1 to 2 gives 1, 3 to 8 gives 2 to 4,
	/// 9 to 18 gives 5 to 9, and 19 to 32 gives 10 to 16. For example, 5 gives 4, and 6 to 8 stay
	/// at 4. Zero, negative counts and anything above 32 give 0, so every button in that shell
	/// stays on the 'd' side.
	/// </summary>
	private int _SolveSuborbitals( int iCount )
	{
		if ( 0 < iCount && iCount < 3 )
			return 1;
		if ( 2 < iCount && iCount < 9 )
		{
			if ( iCount == 3 )
				return 2;
			if ( iCount == 4 )
				return 3;
			if ( iCount == 5 )
				return 4;
			return 4;
		}
		if ( 8 < iCount && iCount < 19 )
		{
			if ( iCount == 9 )
				return 5;
			if ( iCount == 10 )
				return 6;
			if ( iCount == 11 )
				return 7;
			if ( iCount == 12 )
				return 8;
			if ( iCount == 13 )
				return 9;
			return 9;
		}
		if ( 18 < iCount && iCount < 33 )
		{
			if ( iCount == 19 )
				return 10;
			if ( iCount == 20 )
				return 11;
			if ( iCount == 21 )
				return 12;
			if ( iCount == 22 )
				return 13;
			if ( iCount == 23 )
				return 14;
			if ( iCount == 24 )
				return 15;
			if ( iCount == 25 )
				return 16;
			return 16;
		}

		return 0;
	}

	public void LockButtons( bool bLock )
	{
		// Passing true shows the overlay and false hides it; ToggleQuantum hides it at its start
		// and TogglePeriodic shows it.
		_gOverlay.SetActive( bLock );
	}
}
