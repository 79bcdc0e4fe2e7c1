/*
 * Central-server time manager that adds nothing beyond SystemTimeManager.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class CentreServerSystemTimeManager:SystemTimeManager{
        public CentreServerSystemTimeManager()
        {
        }
    }
}
