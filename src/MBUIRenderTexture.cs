using UnityEngine;

/// <summary>
/// Texture widget that shows what a camera sees (the player's character portrait in the game).
/// DoRender points it at a camera, or at the camera another render texture shows.
/// </summary>
public class MBUIRenderTexture : MonoBehaviour
{
    private Camera m_renderCamera;

    public void DoRender ( Camera camera )
    {
        m_renderCamera = camera;
    }

    public void DoRender ( MBUIRenderTexture source )
    {
        DoRender ( source != null ? source.m_renderCamera : null );
    }

    public void ReleaseTexture ()
    {
        m_renderCamera = null;
    }
}
