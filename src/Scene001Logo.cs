using UnityEngine;
using System.Collections;

public class Scene001Logo : MBSceneUIState
{
  public float delayTime = 1f;

  protected override void Start()
  {
    base.Start();

    // Waits delayTime seconds (1 by default) and then restarts the game.
    StartCoroutine(ChageScene(delayTime));
  }

  protected override void Update()
  {
    base.Update();
  }

  IEnumerator ChageScene(float fWaitSecond)
  {
    yield return new WaitForSeconds(fWaitSecond);  

    MBUtil.RestartGame();
  }

  // 1. 전시회, 오프라인 데모 상황 외에는 를 클릭했을 때는 아무것도 제어하면 안됨
  public override void OnClickedBackKey()
  {
    return;
  }

  void OnGUI()
  {
  }
}
