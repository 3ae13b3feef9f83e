using UnityEngine;

public enum MB_LAND_POS_STATE
{
	/// <summary>
	/// The values set how a land tile animates into place, from flat entry to dropping from above
	/// and rising again.
	/// </summary>
	GO_NONE = 0,	//평평하게 간다
	GO_UP,	//아래에서 올라온다
	GO_DOWN,	//위에서 떨어진다
	GO_DOWN_N_UP,	//위에 잠시 윛렸다가 내려옮
	MAX,
}
