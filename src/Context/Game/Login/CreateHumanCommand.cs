/*
 * Checks a new character's name: a null or empty name, or one containing a ' ' character, makes
 * Execute return at once.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class CreateHumanCommand : LoginBaseCommand
    {
        [Inject]
        public int TemplateId { get; set; }
        [Inject]
        public string Name { get; set; }
        public override void Execute()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }

            string noBlankString = Name.Replace(" ", string.Empty);
            if (noBlankString.Length != Name.Length)
            {
                return;
            }
        }
    }
}
