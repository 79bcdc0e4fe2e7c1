/*
 * Command whose Execute is empty, so running it has no effect.
 */
namespace com.bribevex.Context.UI
{
    public class OpenFormerUICommand : UIBaseCommand
    {
        public OpenFormerUICommand()
        {
        }

        public override void Execute()
        {
        }
    }
}
