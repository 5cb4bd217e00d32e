/*
 * Exception type thrown by framework code, for example by StateManager for unknown states.
 */
using System;

namespace Assets.Core
{
    // 框架异常
    public class GameException : Exception
    {
        public GameException(string message) : base(message)
        {
        }
    }
}
