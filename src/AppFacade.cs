/// <summary>
/// Holds one AppFacade, created on the first read of Instance and returned on every later read;
/// InitFramework adds nothing to the base Facade setup.
/// </summary>
public class AppFacade : Facade
{       
    private static AppFacade _instance;

    /// <summary>
    /// 当前唯一实例
    /// </summary>
    public static AppFacade Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void InitFramework()
    {            
        base.InitFramework();         
    }
}
