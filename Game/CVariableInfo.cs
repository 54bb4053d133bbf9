/// <summary>
/// Stores a tag name and an info name as plain strings; both stay null until their setters are
/// called.
/// </summary>
public class CVariableInfo : CppClass {
	
	public CVariableInfo()
	{
	m_TagName = m_InfoName = null;
	}
  public string GetTagName()
  {
    return m_TagName;
  }
  public string GetInfoName()
  {
    return m_InfoName;
  }
  public void SetTagName(string name)
  {
    m_TagName = name;
  }
  public void SetInfoName(string name)
  {
    m_InfoName = name;
  }
  protected string m_TagName;
  protected string m_InfoName;

} 
