/*
 * Renders all cameras in the scene, lowest depth first, into one RenderTexture at half the screen
 * size, and can show it on a UITexture. DoRender sets up the cameras and texture the first time it
 * needs them, renders each camera once into the texture, and sets each camera's own target back.
 * With enableDebug on, pressing S calls DoRender.
 */
using UnityEngine;

public class MBRenderTexture : MonoBehaviour
{
    public UITexture uiTexture;
    RenderTexture renderTexture;

    public RenderTexture RenderTexture
    {
        get { return renderTexture; }
    }

    [SerializeField]
    Camera[] cameraList;

    public bool enableDebug;

    private void SetupTexture()
    {
        if(renderTexture == null)
        {
            // Half the screen in each dimension with a 24-bit depth buffer. It is created once, so
            // a later change of screen size keeps the old size.
            renderTexture = new RenderTexture((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), 24);
        }

        if(uiTexture)
        {
            uiTexture.mainTexture = renderTexture;
        }
    }

    private void SetupCamera()
    {
        // Collects the active cameras, then swap-sorts them by ascending depth so lower-depth
        // cameras draw first and higher ones end up on top.
        cameraList = (Camera[]) Object.FindObjectsOfType(typeof(Camera));

        for (int index1 = 0; index1 < cameraList.Length - 1; index1++)
        {
            for (int index2 = index1 + 1; index2 < cameraList.Length; index2++)
            {
                if (cameraList[index1].depth > cameraList[index2].depth)
                {
                    Camera temp = cameraList[index1];
                    cameraList[index1] = cameraList[index2];
                    cameraList[index2] = temp;
                }
            }
        }
    }

    public void DoRender()
    {
        // Cameras are looked up only while the list is empty, so cameras added later are not
        // picked up.
        if(cameraList.Length == 0)
        {
            SetupCamera();
            if(cameraList.Length == 0)
            {
                return;
            }
        }
        if(renderTexture == null)
        {
            SetupTexture();
            if (renderTexture == null)
            {
                return;
            }
        }

        for(int i=0;i< cameraList.Length; i++)
        {
            // Each camera draws into the shared texture on top of what the previous camera drew.
            RenderTexture originalTarget = cameraList[i].targetTexture;
            cameraList[i].targetTexture = renderTexture;
            cameraList[i].Render();
            // The original target is restored after each render so the camera goes back to drawing
            // where it drew before.
            cameraList[i].targetTexture = originalTarget;
        }
    }

    void Update()
    {
        if(enableDebug && Input.GetKeyDown(KeyCode.S))
        {
            DoRender();
        }
    }
}
