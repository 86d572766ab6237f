/*
 * Advances progress on honour targets when a game event happens. Excute scans the saved honour
 * records, skips any that are not in the uncompleted state, and adds num through the honour
 * controller to each record whose static target type matches the event. Pass and puzzle targets
 * also require their condition string to equal the given card id or puzzle id.
 */
using Scripts.Com.Game.Module.HonourUI;
using System.Reflection;
namespace Scripts.Com.Game.Module.Target
{
    /// <summary>
    /// 目标管理
    /// </summary>
   public class TargetMgr
    {
       /// <summary>
       /// At class initialisation instance is still null, so a new manager is always created here.
       /// </summary>
       public static TargetMgr instance=instance==null?new TargetMgr():instance;


       /// <summary>
       /// 完成荣誉目标
       /// </summary>
       /// <param name="conditionType"></param>
       /// <param name="cardId"></param>
       /// <param name="puzzle"></param>
       public void Excute(TargetConditionType conditionType, string cardId = null, string puzzle = null,int num=1)
       {

           HonourData[] arry = SaveDataTools.GameData.GetDataHandle<IO.DataSave.HonourDataHandle>().baseMessageData.honourDataArray;

           for (int i = 0; i < arry.Length; i++)
           {
               // Records in any state other than NoCompele receive no progress.
               if (arry[i].state!=TaskState.NoCompele)
               {
                   continue;
               }

               // Records without static target data are skipped.
               if (arry[i].staticTargetVo != null&&arry[i].staticTargetVo.type == (int)conditionType)
               {

                   switch (conditionType)
                   {
                           //完成卡片
                       case TargetConditionType.Pass:

                          // Example: Excute(Pass, "c1") only advances Pass targets whose condition
                          // is "c1".
                          if(arry[i].staticTargetVo.condition==cardId)
                          {
                              GetHonourUIControler().AddProgress(arry[i].staticTargetVo.id,num);
                          }
                           break;
                       case TargetConditionType.PassNum:
                       case TargetConditionType.PerfectPassNum:
                       case TargetConditionType.StarNum:
                       case TargetConditionType.PuzzleNum: 
                       case TargetConditionType.Tips:
                       case TargetConditionType.PropUse:
                       case TargetConditionType.PropOpen:
                       case TargetConditionType.PropMix:
                       case TargetConditionType.CostMoney:
                       case TargetConditionType.CostGold:
                           // Counting targets take num directly; for example, Excute(CostGold,
                           // num: 30) adds 30 to each uncompleted CostGold target. Condition types
                           // not listed in this switch are ignored.
                           GetHonourUIControler().AddProgress(arry[i].staticTargetVo.id,num);
                           break;
                       //完成副本

                       case TargetConditionType.Puzzle:
                           if (arry[i].staticTargetVo.condition == puzzle)
                           {
                               GetHonourUIControler().AddProgress(arry[i].staticTargetVo.id, num);
                           }
                           break;
                   }
               }
           }
       }

       private HonourUIControler GetHonourUIControler()
       {
           return AppFacde.instance.GetControler<HonourUIControler>();
       }

    }
}
