/// <summary>
/// Row data for recipe entries. Create returns an instance that has already been reset through
/// Init.
/// </summary>
public class AlchemyPotRecipeItemData : ListDataOne
{
    public override void Init()
    {
        base.Init();
    }
    public override void DebugDump( )
    {
    }
    public static AlchemyPotRecipeItemData Create()
    {
      AlchemyPotRecipeItemData n = new AlchemyPotRecipeItemData();
      n.Init();
      return n;
    }
}
