/*
 * Each time the object is enabled, four lists of tiles are laid out in straight lines. The tiles
 * between the first and last of each list are spaced evenly, and their "Tile" sprite depths are
 * set so the tiles overlap in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBDiamondAlianBack : MonoBehaviour
{
    public List<GameObject> m_Line1 = new List<GameObject>();
    public List<GameObject> m_Line2 = new List<GameObject>();
    public List<GameObject> m_Line3 = new List<GameObject>();
    public List<GameObject> m_Line4 = new List<GameObject>();

    private void OnEnable()
    {
        SetLine(m_Line1, 1);
        SetLine(m_Line2, 2);
        SetLine(m_Line3, 3);
        SetLine(m_Line4, 4);
    }

    private void SetLine(List<GameObject> line, int idx)
    {
        // Lists with zero or one entry are left untouched, which also keeps the division by
        // Count-1 from dividing by zero.
        if (line.Count > 1)
        {
            Vector3 start = line[0].transform.localPosition;
            Vector3 end = line[line.Count-1].transform.localPosition;
            // Example: five tiles from (0,0) to (100,40) give a step of (25,10), so tile 2 lands
            // at (50,20).
            Vector3 dis = (end - start) / (line.Count -1 );

            for(int i=0; i<line.Count; ++i)
            {
                // The two-argument Vector3 sets z to 0, so any depth offset on z is lost.
                line[i].transform.localPosition = new Vector3(start.x + (dis.x * i), start.y + (dis.y * i));
                int depth;

                if (idx==1||idx==2)
                {
                    depth = line.Count-i;
                }
                else
                {
                    depth = i;
                }
                // Every element needs a child named "Tile" that carries a UISprite.
                line[i].transform.Find("Tile").GetComponent<UISprite>().depth = depth;
            }
        }
    }
}
