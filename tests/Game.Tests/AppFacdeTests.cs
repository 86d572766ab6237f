using Scripts.Com.Game;
using Scripts.Com.Game.Module;
using Scripts.Com.Game.Module.SettingUI;
using Scripts.Com.Game.Module.LoadingUI;
using Xunit;

namespace Game.Tests
{
    public class AppFacdeTests
    {
        [Fact]
        public void EachControlerHasOneInstanceFoundByTypeOrByName()
        {
            LoadingUIControler byType = AppFacde.instance.GetControler<LoadingUIControler>();
            Assert.Same(byType, AppFacde.instance.GetControler<LoadingUIControler>());
            Assert.Same(byType, AppFacde.instance.GetControler("LoadingUIControler"));
            Assert.False(byType.enabled);
            Assert.Null(byType.baseView);

            IBaseControler byName = AppFacde.instance.GetControler("SettingUIControler");
            Assert.Same(byName, AppFacde.instance.GetControler<SettingUIControler>());
            Assert.Null(AppFacde.instance.GetControler("NoSuchControler"));
        }
    }
}
