/*
 * Picks a CanvasScaler reference resolution from the main camera's aspect ratio and writes it to
 * each canvas scaler found, skipping those tagged Map or parented under an object named
 * ControlMapper. Awake runs it once, and other callers may rerun it. The last applied aspect is
 * cached, so a repeat call with the same aspect does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleCanvas : MonoBehaviour
{
	private Camera mainCamera;

	// -------------------------------------------------------------------
	private void Awake()
	{
		// The camera is looked up by object name, so a scene without an object called Main Camera
		// fails here.
		GameObject go = GameObject.Find( "Main Camera" );
		mainCamera = go.GetComponent< Camera>();

		HandleCanvasScalers();

		if( Debug.isDebugBuild)	Debug.Log( "At the end of ScaleCanvas Awake()");
	}

	// -------------------------------------------------------------------
	private float oldAspect = -1.0f;
	public void HandleCanvasScalers()
	{
		GameObject go = GameObject.Find( "Main Camera" );
		mainCamera = go.GetComponent< Camera>();
		
		///Only run this when the aspect changes
		float aspect = mainCamera.aspect;

		// oldAspect starts at -1, so the first call always proceeds; later calls exit unless the
		// camera aspect has changed.
		if(oldAspect == aspect)	return;
	
		// FindObjectsOfTypeAll also returns inactive scalers, so hidden canvases are rescaled too.
		var array = Resources.FindObjectsOfTypeAll( typeof( CanvasScaler));
		foreach( CanvasScaler cvs in array as CanvasScaler[])
		{
			if(cvs.tag == "Map")	continue;//this canvas is managed by the minimap

			if(cvs.transform.parent != null)
				if(cvs.transform.parent.name == "ControlMapper")continue;

			// For example, 16:9 (about 1.78) falls through to 1280x720, while 21:9 (about 2.33)
			// gets 1600x900.
			if(aspect >= 3.8f)
			{
				cvs.referenceResolution	= new Vector2( 3840f, 2160);
			}
			else if(aspect >= 2.9f)
			{
				cvs.referenceResolution	= new Vector2( 2560f, 1440);
			}
			else if(aspect >= 2.4f)
			{
				cvs.referenceResolution	= new Vector2( 1920f , 1080);
			}
			else if(aspect >= 1.85f)
			{
				cvs.referenceResolution = new Vector2( 1600f , 900);
			}
			else if( aspect < 1.2f)
			{
				cvs.referenceResolution = new Vector2( 1280f, 720);
			}
			else
			{
				cvs.referenceResolution = new Vector2( 1280f , 720);
			}
		}
	
		// The aspect is cached only after every scaler has been updated.
		oldAspect = aspect;
	}
}
