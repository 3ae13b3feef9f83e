/*
 * A singleton created on the first call to Instance, which returns that same object on every later
 * call. It holds an integer build type that is read and set through testBuildType.
 */
using UnityEngine;

public class MBTestServerDataManager
{
    private static MBTestServerDataManager _instance = null;
    private int m_nBuiltdType;

    public int testBuildType
    {
        get { return m_nBuiltdType; }
        set { m_nBuiltdType = value; }
    }

    public MBTestServerDataManager()
    {
    }

    public static MBTestServerDataManager Instance()
    {
        if (_instance == null)
        {
            _instance = new MBTestServerDataManager();
        }
        return _instance;
    }

}
