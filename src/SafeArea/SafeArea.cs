using UnityEngine;

namespace SafeArea
{
	public enum Platforms
	{
		WindowsStore, 
        XboxOne
    }

    public class SafeAreaDefinition
    {
        public bool Percentile;
        public Rect SafeTitleArea;
        public Rect SafeActionArea;
        public Vector2 NativeResolution;

        public SafeAreaDefinition(bool percentile, Rect safeTitleArea, Rect safeActionArea, Vector2 resolution)
        {
            Percentile = percentile;
            SafeTitleArea = safeTitleArea;
            SafeActionArea = safeActionArea;
            NativeResolution = resolution;
        }
    }

	[ExecuteInEditMode]
	public class SafeAreaMain : MonoBehaviour
	{
		public Platforms	m_Platform			= Platforms.XboxOne;
		public bool 		ShowInSceneView 	= false;
		public bool 		ShowInGameView 		= false;
		public bool			ShowAreaName 		= true;
		public string		ButtonName0			= "Fire1";
		public string		ButtonName1			= "Fire2";
		public string		ButtonName2			= "Fire3";
		public string		ButtonName3			= "Jump";
		
		
		bool m_Button0State;
		bool m_Button1State;
		bool m_Button2State;
		bool m_Button3State;
        bool m_SafeZoneEnabled = false;

		// Safe area definitions
		// We will reference this code with integer indics generated from the Platforms enumeration values as listed above
		// E.g. Windows Store will call Definitions[(int)Platforms.WindowsStore]
		// There are two style used here.  The older 'windows store apps' way uses screen percentage.  The important thing here is that it's relative
		// to the -current- resolution, which will vary depending on whether you are in 'Fill', 'Snap' etc.
        SafeAreaDefinition[] m_SafeAreas =
		{
		    // Windows Store
		    new SafeAreaDefinition( true,
			                        new Rect( 0.05f, 0.05f, 0.9f, 0.9f ),
		                            new Rect( 0.035f, 0.035f, 0.93f, 0.93f ),
		                            new Vector2( 0, 0 ) ),

		    // Xbox One
            new SafeAreaDefinition( false,
                                    new Rect( 100, 40, 1720, 1000 ),
                                    new Rect( 64, 32, 1792, 1016 ),
                                    new Vector2( 1920, 1080 ) )
		};
		
		// Helper code to compute the current safe area definition from the platform enum
		public SafeAreaDefinition CurrentSafeArea
		{
            get { return m_SafeAreas[(int)m_Platform]; }
		}

		bool HaveMagicButtonCombo()
		{
			return m_Button0State && m_Button1State && m_Button2State && m_Button3State;
		}

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			// Start up the child GUI rendering gameobject
			SafeAreaGame _goDrawer = gameObject.GetComponentInChildren<SafeAreaGame>();
			_goDrawer.Visible			= ShowInGameView;
			_goDrawer.CurrentSafeArea	= CurrentSafeArea;
			_goDrawer.ShowAreaName		= ShowAreaName;
		}
		
		void Update()
		{
			// Set the child GUI rendering gameobject
			SafeAreaGame _goDrawer		= gameObject.GetComponentInChildren<SafeAreaGame>();

			// The user needs to toggle on/off the 'safe zone' with a button combo.  We add/drop the combo from the 4 main buttons
			if (!HaveMagicButtonCombo() && HaveMagicButtonCombo())
			{
				m_SafeZoneEnabled = !m_SafeZoneEnabled;
                ShowInGameView = m_SafeZoneEnabled;
			}

            ShowInGameView = true;
            m_SafeZoneEnabled = true;
            _goDrawer.Visible = ShowInGameView;
			
			// pass in the safe area definition for our selected platform
			_goDrawer.CurrentSafeArea	= CurrentSafeArea;
			_goDrawer.ShowAreaName		= ShowAreaName;
		}
	}
	
	// The actual mechanics of scene drawing
	[ExecuteInEditMode]
	public class SafeAreaGame : MonoBehaviour
	{
		Color	m_Color;
		Rect	m_ActionSafeArea;
		Rect	m_TitleSafeArea;
		
		SafeAreaDefinition	m_SafeArea;
		
		bool	m_Visible 		= false;
		bool	m_ShowAreaName 	= true;
		
		public SafeAreaGame()
		{
			m_Visible			= false;
			m_ShowAreaName		= true;
			m_Color				= new Color( 0.0f, 1.0f, 0.0f, 0.9f );

            m_TitleSafeArea     = new Rect();
            m_ActionSafeArea    = new Rect();
		}
		
		public SafeAreaDefinition CurrentSafeArea
		{
			get { return m_SafeArea; }
			set { m_SafeArea = value; }
		}
		
		public bool Visible
		{
			set { m_Visible = value; }
		}
		
		public bool ShowAreaName
		{
			set { m_ShowAreaName = value; }
		}
		
		void DrawSafeZones()
		{
			GUI.color = m_Color;

			// Convenience definition for our current safe area
			SafeAreaDefinition _definition = m_SafeArea;

            float _width		= Screen.width;
            float _height		= Screen.height;

            // If we're using the 'native' calculation then ignore the current screen resolution
            if (!_definition.Percentile)
            {
                _width = 1.0f;
                _height = 1.0f;
            }
            
            // Compute Action Safe Area from values in the current Safe Area definitions
			m_ActionSafeArea.Set(	_width  * _definition.SafeActionArea.xMin,
			                     	_height * _definition.SafeActionArea.yMin,
			                     	_width  * _definition.SafeActionArea.width,
			                     	_height * _definition.SafeActionArea.height );
			
			// Compute Title Safe Area from values in the current Safe Area definitions
			m_TitleSafeArea.Set(	_width  * _definition.SafeTitleArea.xMin,
			                    	_height * _definition.SafeTitleArea.yMin,
			                    	_width  * _definition.SafeTitleArea.width,
			                    	_height * _definition.SafeTitleArea.height );
			
			// Draw the zones
			GUI.Box( m_ActionSafeArea, ( m_ShowAreaName ) ? "Action Safe Area" : "" );
			GUI.Box( m_TitleSafeArea, ( m_ShowAreaName ) ? "Title Safe Area" : "" );
		}
		
		void OnGUI()
		{
			if ( m_Visible )
				DrawSafeZones();
		}
	}
}
