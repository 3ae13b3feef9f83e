using UnityEngine;

public enum MB_SCENE_CHANGE_TYPE {

	/// <summary>
	/// NULL is -1, so CHANGE is 0.
	/// </summary>
	NULL = -1,
	CHANGE,					//현재 씬 파괴후 신규 씬 등록 
	POP,					//등록 씬 파괴
	ADD,					//신규 씬 등록
	POP_AND_ADD,				//씬 바꿔치기
	POP_TO_TOP,				//restore//위에 씬들 파괴 
	POP_TO_TOP_AND_ADD,		//스택 초과한 씬 삭제후 등록
	POPUP_ADD,              // 팝업 씬
}
