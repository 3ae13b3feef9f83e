/// <summary>
/// The fields of one Kakao action log entry (LogForKakao.SendActionLog).
/// </summary>
public class LogDataForKakao
{
	public string	label;
	public string	valueStr;
	public long		valueNo;
	public string	memo;
	public string	actionAttr1;
	public string	actionAttr2;
	public string	actionAttr3;

	public override string ToString()
	{
		return string.Format("label:{0} valueStr:{1} valueNo:{2} memo:{3} attr1:{4} attr2:{5} attr3:{6}",
			label, valueStr, valueNo, memo, actionAttr1, actionAttr2, actionAttr3);
	}
}
