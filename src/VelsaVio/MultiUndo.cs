/*
 * Bundles several actions into one composite action that performs them grouped by type, in a fixed
 * order, rather than in the order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelsaVio
{
    public class MultiUndo : IAction
    {
        List<IAction> _actions = new List<IAction>();

        public MultiUndo()
        {

        }

        public void AddAction(IAction action)
        {
            _actions.Add(action);
        }

        public void Perform()
        {
            // Components are created first, then pins, wires and moves; within each group, actions
            // keep the order they were added in.
            PerformType<Action_CreateComponent>(_actions);
            PerformType<Action_CreatePin>(_actions);
            PerformType<Action_CreateWire>(_actions);
            PerformType<Action_MoveObject>(_actions);
        }

        /// <summary>
        /// Scans the whole list once per call, so Perform makes four passes over it.
        /// </summary>
        void PerformType<T>(List<IAction> actions) where T : IAction
        {
            foreach(var a in actions)
            {
                if(a is T)
                {
                    a.Perform();
                }
            }
        }
    }
}
