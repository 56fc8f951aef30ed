using System.Collections.Generic;
using UnityEngine;

namespace VelsaVio
{
    /// <summary>
    /// Wrapping the array in a struct lets Unity serialize a list of lists, which it cannot store
    /// directly.
    /// </summary>
    [System.Serializable]
    public struct Connections
    {
        public string[] P;
        public Connections(List<string> ids)
        {
            P = ids.ToArray();
        }
    }


    /// <summary>
    /// An undoable/redoable action that creates a component in the scheme.
    /// </summary>
    [System.Serializable]
    public struct Action_CreateComponent : IAction
    {
        /// <summary>
        /// Id component GUID, O prefab, P position, A angle, OP pin ids, CP connections of each pin
        /// at the same index, R encoded reserved value.
        /// </summary>
        public string Id, O;
        public Vector2 P;
        public int A;
        public string[] OP;
        public Connections[] CP;
        public string R;
        /// <summary>
        /// connected_ids needs one list per pin id, in the same order, because Perform reads CP[i]
        /// for pin i.
        /// </summary>
        public Action_CreateComponent(string id, List<string> pin_ids, List<List<string>> connected_ids, string prefab, Vector2 position, int angle, System.Object reserved)
        {
            Id = id;
            O = prefab;
            P = position;
            A = angle;
            OP = pin_ids.ToArray();
            var C = new List<Connections>();
            foreach (var v in connected_ids)
            {
                C.Add(new Connections(v));
            }
            CP = C.ToArray();
            R = null;
            // additional reserved value encoding for undo/redo
            if (reserved is string) { R = "s:" + (string)reserved; }
            else if (reserved is int) { R = "i:" + (int)reserved; }
            else if (reserved is Color) { var col = (Color)reserved; R = "c:" + col.r + "@" + col.g + "@" + col.b; }
        }
        public void Perform()
        {
            // Pin ids are applied by index, so the prefab must yield its pins in the order
            // GetObjectData captured them.
            ComponentBase Comp = Main.Instance.CreateComponent(O, P);
            Comp.SetGuid(Id);
            Entity_Pin[] PINS = Comp.GetComponentsInChildren<Entity_Pin>();
            for (int i = 0; i < PINS.Length; i++)
            {
                PINS[i].SetGuid(OP[i]);
                foreach (string s in CP[i].P)
                {


                    // A connection is made only when both pins already exist; missing ones are
                    // skipped.
                    Entity_Pin pin1 = EntityBase.FindById(OP[i]) as Entity_Pin, pin2 = EntityBase.FindById(s) as Entity_Pin;
                    if (pin1 != null && pin2 != null)
                    {
                        Main.Instance.CreateConnection(pin1, pin2);
                    }

                }
            }
            // rotate
            for (int i = 0; i < A / 90; i++)
            {
                // Turns in 90 degree steps from the spawn orientation: A = 270 gives three turns.
                Comp.Rotate();
            }
            // run reserved value functions -- if we don't do this here it won't undo properly
            if (R != null)
            {
                string[] components = R.Split(new[] { ':' }, 2);
                System.Object value = null;
                switch (components[0])
                {
                    case "s": 
                        value = components[1];
                        break;
                    case "i": 
                        value = int.Parse(components[1]);
                        break;
                    case "c": 
                        string[] comps = components[1].Split('@');
                        value = new Color(float.Parse(comps[0]), float.Parse(comps[1]), float.Parse(comps[2]));
                        break;
                }
                // Goes through the setter, so OnSetReserved runs and an undo entry is recorded.
                Comp.ReservedField = value;
            }
        }
    }
    /// <summary>
    /// An undoable/redoable action that removes a component from the scheme.
    /// </summary>
    public struct Action_ComponentRemove : IAction
    {
        string _id;
        public Action_ComponentRemove(string id)
        {
            _id = id;
        }
        public void Perform()
        {
            // Looks up by id when performed, so it still finds an object recreated under the same
            // GUID by an earlier undo.
            var obj = EntityBase.FindById(_id);
            obj.Remove();
        }
    }

    /// <summary>
    /// An undoable/redoable action that creates a pin in the scheme.
    /// </summary>
    [System.Serializable]
    public struct Action_CreatePin : IAction
    {
        public string Id;
        public string[] C;
        public Vector2 P;
        public bool N;
        /// <summary>
        /// N selects a wire node instead of a plain pin; C lists ids of pins to reconnect.
        /// </summary>
        public Action_CreatePin(bool wirenode, string id, List<string> connected, Vector2 position)
        {
            N = wirenode;
            Id = id;
            C = connected.ToArray();
            P = position;
        }
        public void Perform()
        {
            Entity_Pin Pin;
            if (N)
            {
                Pin = Main.Instance.CreateWireNode(P);
            }
            else
            {
                Pin = Main.Instance.CreatePin(P);
            }
            Pin.Move(P);
            Pin.SetGuid(Id);
            foreach (string con in C)
            {
                // Connections to pins that don't exist yet are skipped.
                Entity_Pin conn = EntityBase.FindById(con) as Entity_Pin;
                if (conn != null)
                    Main.Instance.CreateConnection(Pin, conn);

            }
        }
    }

    /// <summary>
    /// An undoable/redoable action that removes a pin from the scheme.
    /// </summary>
    public struct Action_RemovePin : IAction
    {
        string _id;
        public Action_RemovePin(string id)
        {
            _id = id;
        }
        public void Perform()
        {
            var obj = EntityBase.FindById(_id);
            obj.Remove();
        }
    }

    /// <summary>
    /// An undoable/redoable action that moves any object to the given position.
    /// </summary>
    public struct Action_MoveObject : IAction
    {
        string _id;
        Vector2 _position;
        public Action_MoveObject(string id, Vector2 position)
        {
            _id = id;
            _position = position;
        }
        public void Perform()
        {
            // Ids that no longer resolve, or objects that are not EntityHandle, are ignored.
            EntityHandle h = EntityBase.FindById(_id) as EntityHandle;
            if (h != null)
            {
                h.Move(_position);
            }
        }
    }

    /// <summary>
    /// An undoable/redoable action that creates a wire in the scheme.
    /// </summary>
    [System.Serializable]
    public struct Action_CreateWire : IAction
    {
        public string Id;
        public string P1, P2;
        public Action_CreateWire(string id, string pin1, string pin2)
        {
            Id = id;
            P1 = pin1;
            P2 = pin2;
        }
        public void Perform()
        {
            // When no wire is created, the id is not assigned.
            var wir = Main.Instance.CreateConnection(EntityBase.FindById(P1) as Entity_Pin, EntityBase.FindById(P2) as Entity_Pin);
            if (wir != null)
            {
                wir.SetGuid(Id);
            }
        }
    }

    /// <summary>
    /// An undoable/redoable action that removes a wire from the scheme.
    /// </summary>
    public struct Action_RemoveWire : IAction
    {
        string _id;
        public Action_RemoveWire(string id)
        {
            _id = id;
        }
        public void Perform()
        {
            var obj = EntityBase.FindById(_id);
            // A wire that no longer exists is ignored.
            if (obj != null)
            {
                obj.Remove();
            }
        }
    }

    /// <summary>
    /// An undoable/redoable action that creates a node that divides a wire into 2 separate wires.
    /// </summary>
    public struct Action_DivideWire : IAction
    {
        string _id;
        string _oldPin1;
        string _oldPin2;
        string _newPin;
        public Action_DivideWire(string id, string oldpin1, string oldpin2, string newpin)
        {
            _id = id;
            _oldPin1 = oldpin1;
            _oldPin2 = oldpin2;
            _newPin = newpin;
        }
        public void Perform()
        {
            // Removes the dividing node first, then rejoins the two outer pins with one wire under
            // the original wire id.
            EntityBase.FindById(_newPin).Remove();
            var wir = Main.Instance.CreateConnection(EntityBase.FindById(_oldPin1) as Entity_Pin, EntityBase.FindById(_oldPin2) as Entity_Pin);
            wir.SetGuid(_id);
        }
    }

    /// <summary>
    /// An undoable/redoable action that executes the reserved value function on a component.
    /// </summary>
    public struct Action_ChangeReserved : IAction
    {
        string _id;
        System.Object _reserved;
        public Action_ChangeReserved(string id, System.Object reserved)
        {
            _id = id;
            _reserved = reserved;
        }
        public void Perform()
        {
            // Assigning through the setter records the current value first, so performing this
            // again swaps the values back.
            var comp = EntityBase.FindById(_id) as ComponentBase;
            if (comp != null)
                comp.ReservedField = _reserved;
        }
    }
}
