/*
 * Scales an effect object and its child particle systems by particleMeshScale, and sets sorting
 * orders on a list of mesh renderers. When m_particleData is null on enable, it records each child
 * ParticleSystem's start speed, start size and gravity modifier, and it records the starting local
 * scale once. Each enable reapplies the scale from these recorded values, so repeated enables
 * don't compound. m_objMesh and m_nSortingOrder are parallel lists matched by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBParticleMesh : MonoBehaviour
{
    /// <summary>
    /// Parallel to m_nSortingOrder: the renderer at index i gets the order at index i.
    /// </summary>
    public List<MeshRenderer> m_objMesh;
    public List<int> m_nSortingOrder;
    public float particleMeshScale = 1f;
    public bool alsoScaleGameobject = true;
    
    Vector3 vOriScale = Vector3.zero;

    public List<ParticleData> m_particleData;

    //----------------------------------------------------------//
    //  Mono Function
    //----------------------------------------------------------//
    private void OnEnable()
    {
        // Base particle values are captured only while the list is null; later enables reuse what
        // was stored.
        if (m_particleData == null)
        {
            m_particleData = new List<ParticleData>();

            ParticleSystem[] childParticles = GetComponentsInChildren<ParticleSystem>();
            if(childParticles.Length > 0)
            {
                foreach(ParticleSystem x in childParticles)
                {
                    ParticleData pd = new ParticleData();
                    pd.m_fStartSpeed = x.startSpeed;
                    pd.m_startSize = x.startSize;
                    pd.m_gravityModifier = x.gravityModifier;
                    m_particleData.Add(pd);
                }
            }
        }

        // A zero x scale is read as "original scale not recorded yet".
        if (vOriScale.x == 0)
            vOriScale = transform.localScale;

        SetScale();

        if (m_objMesh.Count > 0)
            MeshRanderSorting();
    }

    private void Start()
    {
    }

    //----------------------------------------------------------//
    //	Scale
    //----------------------------------------------------------//
    void SetScale()
    {
        // Scales from the recorded original, so original (2,2,2) with scale 1.5 gives (3,3,3)
        // however often this runs.
        if (alsoScaleGameobject)
        {
            transform.localScale = new Vector3(vOriScale.x * particleMeshScale,
                                       vOriScale.y * particleMeshScale,
                                       vOriScale.z * particleMeshScale);
        }

        //Particle Scale
        ParticleSystem[] childParticles = GetComponentsInChildren<ParticleSystem>();

         int i = 0;
         if (childParticles.Length > 0)
         {
             // The i-th recorded entry goes to the i-th system, so the child systems must come
             // back in the same order and count as when captured.
             foreach (ParticleSystem x in childParticles)
             {
                 x.startSpeed = m_particleData[i].m_fStartSpeed * particleMeshScale;
                 x.startSize = m_particleData[i].m_startSize * particleMeshScale;
                 x.gravityModifier = m_particleData[i].m_gravityModifier * particleMeshScale;
                 i++;
             }
         }
    }

    // SortingOrder
    void MeshRanderSorting()
    {
        // m_nSortingOrder needs at least as many entries as m_objMesh.
        for(int i=0; i<m_objMesh.Count; i++)
            m_objMesh[i].sortingOrder = m_nSortingOrder[i];
    }

    public void SetSortingOrder(int nSortingOrder)
    {
        // Stores the same order for every slot, so a later OnEnable reapplies it. A null renderer
        // is skipped, but its stored order still changes.
        for (int i = 0; i < m_objMesh.Count; i++)
        {
            m_nSortingOrder[i] = nSortingOrder;
            if (m_objMesh[i] != null)
                m_objMesh[i].sortingOrder = m_nSortingOrder[i];
        }
    }


    //----------------------------------------------------------//
    //  Class
    //----------------------------------------------------------//
    public class ParticleData
    {
        public float m_fStartSpeed;
        public float m_startSize;
        public float m_gravityModifier;
    }
}
