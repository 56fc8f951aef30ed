/*
 * Shows eight input pins on display lines and text readouts. Each Calculate tints the device,
 * copies the pin levels to the display lines, and times the gap between rising edges on each pin
 * to print a frequency in Hz. It then packs the latched level of each pin into one hex byte.
 * _edges and _time keep per-pin state between calls, indexed in step with Pins, Lines and
 * TextDisplay, and every one of these needs at least eight entries.
 */
using UnityEngine;

namespace VelsaVio.Devices
{
    public class Device_Frequency : ComponentBase
    {
        public Entity_FixedPin[] Pins;

        public Device_LogicDisplay[] Lines;

        public SpriteRenderer Pict;

        public TextMesh[] TextDisplay;
        public TextMesh Value;

        private LogicAnalyzer _analyzer;

        private float _currentFrequency;

        private bool _state;
        private float _timeStamp;

        private float[] _time = new float[8];
        private bool[] _edges = new bool[8];


        protected override void Calculate()
        {
            base.UpdateObject();
            Pict.color = GetColor();

            for (var i = 0; i < 8; i++)
            {
                Lines[i].CurrentColor = GetColor();
            }

            for (int i = 0; i < 8; i++)
            {
                // A display line shows true only for HIGH, so LOW and UNDEFINED look the same on
                // it.
                Lines[i].State = Pins[i].Logic.State == SignalValue.HIGH;
            }
            for (var i = 0; i < 8; i++)
            {
                DetectEdge(i);
            }

            var val = 0;
            // Pin 0 ends up as the top bit: only pin 0 HIGH gives 0x80, shown as "80", and only
            // pin 7 HIGH gives "01".
            foreach (var b in _edges)
            {
                val <<= 1;
                if (b) val |= 1;
            }
            Value.text = val.ToString("X2");

        }
        protected override void OnInit()
        {
            base.OnInit();
            SetBounds(new Vector2(1f, 0.06f));

            for (var i = 0; i < 8; i++)
            {
                Lines[i].Init(new Vector2(1.5f, 0.07f), 256, 5);
            }

        }

        private void DetectEdge(int pin)
        {

            // The frequency is one over the seconds since the previous rising edge, so edges 0.5 s
            // apart read "2.0Hz". On the first edge _time is still 0, so the reading is one over
            // the time since start.
            if (!_edges[pin] && Pins[pin].Logic.State == SignalValue.HIGH)
            {
                _edges[pin] = true;
                TextDisplay[pin].text = (1 / (Time.time - _time[pin])).ToString("0.0") + "Hz";
                _time[pin] = Time.time;

            }
            // An UNDEFINED pin neither rises nor falls, so its bit and stored time keep their
            // values.
            if (_edges[pin] && Pins[pin].Logic.State == SignalValue.LOW)
            {
                _edges[pin] = false;
            }
        }


        protected override void Render(Camera camera)
        {
        }
    }
}
