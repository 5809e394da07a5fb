// Stand-ins for two Standard Assets scripts; not the real ones. FirstPersonController keeps the
// fields and methods that the project uses and moves its CharacterController by the input axes;
// Bloom is a screen effect and keeps its intensity only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity = 0.5f;
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool haltInput, allowTurning, runButton, isOwner;
        public float energy = 1, xAxis, yAxis, blasted;
        public float walkSpeed = 2, runSpeed = 4, turnSpeed = 90, trapTime = 3;
        float trapped;
        CharacterController controller;

        void Start() { controller = GetComponent<CharacterController>(); }

        void Update()
        {
            if (blasted < 0) blasted = Mathf.Min(0, blasted + Time.deltaTime);
            trapped -= Time.deltaTime;
            if (!isOwner || blasted < 0 || trapped > 0) return;
            if (haltInput)
            {
                if (allowTurning) transform.Rotate(Vector3.up, xAxis * turnSpeed * Time.deltaTime);
                return;
            }
            bool running = runButton && energy > 0;
            energy = Mathf.Clamp01(energy + (running ? -Time.deltaTime : Time.deltaTime));
            var move = transform.rotation * new Vector3(xAxis, 0, yAxis) * (running ? runSpeed : walkSpeed) * Time.deltaTime;
            if (controller) controller.Move(move);
        }

        public void Trap() { trapped = trapTime; }
        public void UpdateControls() { xAxis = yAxis = 0; runButton = false; }
        public void SetOwned() { isOwner = true; }
    }
}
