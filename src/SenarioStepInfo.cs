/// <summary>
/// どのキャラの何章何話を再生するか。actorName が空ならまだ選ばれていない。
/// </summary>
public class SenarioStepInfo {
	public string actorName = string.Empty;
	public int capterNumber = 0;
	public int scriptNumber = 0;
}
