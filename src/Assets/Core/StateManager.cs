/*
 * Creates game states by reflection from StatesRoot plus a name and runs them as a stack. Only the
 * top state receives Update; Push calls Enter after adding, and Pop calls Exit after removing.
 * CacheState keeps one instance per name, while uncached names get a new instance on every Change
 * or Push. Intialize and Dispose empty both the cache and the stack without calling Exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.GameStates;

namespace Assets.Core
{
    /// <summary>
    /// 状态管理器：按名字从 StatesRoot 创建状态，维护状态栈，每帧更新栈顶状态。
    /// </summary>
    public class StateManager : Module<StateManager>
    {
        public string StatesRoot;

        private Dictionary<string, GameBaseState> _cache = new Dictionary<string, GameBaseState>();
        private List<GameBaseState> _stack = new List<GameBaseState>();

        public void Intialize()
        {
            _cache.Clear();
            _stack.Clear();
            Debug.Log("StateManager initialized");
        }

        public void Update()
        {
            GameBaseState state = CurrentState();
            if (state != null)
            {
                state.Update();
            }
        }

        public void Dispose()
        {
            _stack.Clear();
            _cache.Clear();
            Debug.Log("StateManager disposed");
        }

        public void CacheState(string name)
        {
            if (!_cache.ContainsKey(name))
            {
                _cache[name] = CreateState(name);
                Debug.Log("StateManager cached " + StatesRoot + "." + name);
            }
        }

        public void ChangeState(string name)
        {
            // The state is resolved before popping, so an unknown name throws while the stack is
            // still unchanged.
            GameBaseState state = GetState(name);
            if (_stack.Count > 0)
            {
                PopState();
            }
            Push(state);
        }

        public void PushState(string name)
        {
            Push(GetState(name));
        }

        public void PopState()
        {
            if (_stack.Count > 0)
            {
                GameBaseState state = _stack[_stack.Count - 1];
                // The state is removed before Exit, so during Exit CurrentState already returns
                // the state below it.
                _stack.RemoveAt(_stack.Count - 1);
                state.Exit();
            }
        }

        public void PopAllState()
        {
            while (_stack.Count > 0)
            {
                PopState();
            }
        }

        public bool ContainState(string name)
        {
            // Compares the result of each state's Name(), not the name used to create it.
            return _stack.Exists(state => state.Name() == name);
        }

        public GameBaseState CurrentState()
        {
            return _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        }

        private void Push(GameBaseState state)
        {
            _stack.Add(state);
            // A cached state pushed twice is the same object twice on the stack and receives Enter
            // twice.
            state.Enter();
        }

        private GameBaseState GetState(string name)
        {
            GameBaseState state;
            return _cache.TryGetValue(name, out state) ? state : CreateState(name);
        }

        private GameBaseState CreateState(string name)
        {
            // With StatesRoot set to "Assets.GameLogic.GameStates", the name "PreloadState" looks
            // up Assets.GameLogic.GameStates.PreloadState. Type.GetType without an assembly name
            // searches only the calling assembly and mscorlib.
            Type type = Type.GetType(StatesRoot + "." + name);
            if (type == null || !typeof(GameBaseState).IsAssignableFrom(type))
            {
                throw new GameException("Unknown state: " + name);
            }
            return (GameBaseState)Activator.CreateInstance(type);
        }
    }
}
