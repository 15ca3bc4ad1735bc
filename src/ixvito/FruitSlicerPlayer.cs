/*
 * Turns a mouse drag into a blade. A press starts a stroke with its own trail, and each frame the
 * blade jumps to the cursor. The segment from the blade's previous position to the cursor is
 * tested against every current target. A target is cut only when the blade moves fast enough and
 * the stroke has travelled far enough from where it began. Targets come from a delegate that
 * returns the tuto fruit until AfterHome switches it to the spawner's live list.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class FruitSlicerPlayer : MonoBehaviour
    {
        #region Editor
        [SerializeField] private float _minTimeCut;
        [Range(0, 1)] [SerializeField] private float _minSpeedCutRatio;
        [Range(0, 1)] [SerializeField] private float _minCutDistanceRatio;
        [Range(0, 1)] [SerializeField] private float _colliderRadiusRatio;
        [Range(0, 1)] [SerializeField] private float _thicknessRatio;
        [SerializeField] private float _depth;
        [SerializeField] private TrailRenderer _trailModel;
        [SerializeField] private FruitSpawner _spawner;
        [SerializeField] [UnityReadOnly] private bool _cutSpeedOK;
        #endregion

        private float _radius; // radius.
        private TrailRenderer _trail;

        private bool _isCutting;
        private Vector2 _startCutPos;
        /// <summary>
        /// Called each frame rather than stored, so after AfterHome the blade always sees the
        /// spawner's current list.
        /// </summary>
        private System.Func<List<Fruit>> _targets;

        #region Getters/Setters
        private float minSpeedCut {
            get { return _minSpeedCutRatio * MonoSingleton<GameBoard>.instance.cellSize; }
        }
        private float minCutDistance {
            get { return _minCutDistanceRatio * MonoSingleton<GameBoard>.instance.cellSize; }
        }
        #endregion

        /// <summary>
        /// Init and inits target.
        /// </summary>
        public void Init(Fruit tutoFruit) {
            List<Fruit> tuto = new List<Fruit>();
            tuto.Add(tutoFruit);
            _targets = () => { return tuto; };
            _cutSpeedOK = false;
            _isCutting = false;
            // Blade radius in world units, added to each fruit's radius in the hit test.
            _radius = _colliderRadiusRatio * MonoSingleton<GameBoard>.instance.cellSize;
        }
        /// <summary>
        /// Clears bad references.
        /// </summary>
        public void Clear() {
            if (_trail != null) {
                // Destroys the trail at once, unlike StopCutting, which lets it linger for a
                // second.
                Destroy(_trail.gameObject);
                _trail = null;
                
            }
        }
        public void AfterHome() {
            _targets = () => { return _spawner.fruits; };
        }
        /// <summary>
        /// Actualization.
        /// </summary>
        public void Actualize() {
            if (Input.GetMouseButtonDown(0)) {
                StartCutting();
            }
            if (Input.GetMouseButtonUp(0)) {
                StopCutting();
            }
            if(_isCutting) {
                ActualizeCut();
            }
        }
        /// <summary>
        /// Handle cutting/followingDown.
        /// </summary>
        private void ActualizeCut() {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // update position
            Vector2 playerPos = transform.position;
            // check speed
            float speed = (mousePos - playerPos).magnitude/Time.deltaTime;
            _cutSpeedOK = speed > minSpeedCut;
            // check distance
            float distance = Vector2.Distance(_startCutPos, mousePos);
            // Distance is measured from where the stroke started, so small jitters just after a
            // press never cut.
            bool distanceOK = distance > minCutDistance;
            float currentTime = Time.time;

            List<Fruit> targets = _targets();
            if (_cutSpeedOK && distanceOK) {
                for (int i = 0; i < targets.Count; ++i) {
                    // calcul distance entre le projectile et le centre de l'ennemi.
                    float distanceFruitEnd = Vector2.Distance(targets[i].transform.position, mousePos);
                    float distanceFruitStart = Vector2.Distance(targets[i].transform.position, playerPos);
                    float distanceCut = targets[i].radius + _radius;
                    // The control sphere test.
                    if (distanceFruitEnd < distanceCut||distanceFruitStart < distanceCut) {
                        // A fruit cut less than _minTimeCut seconds ago is skipped, so one slow
                        // pass does not cut it every frame.
                        if (currentTime - targets[i].lastTimeCut > _minTimeCut) {
                            targets[i].Cut();
                        }
                    }
                    else {
                        // Research on control line.
                        float distFruit = MathHelper.DistanceBetweenPointAndSegment(targets[i].transform.position, playerPos, mousePos);
                        if (distFruit < targets[i].radius + _radius) {
                            if (currentTime - targets[i].lastTimeCut > _minTimeCut) {
                                targets[i].Cut();
                            }
                        }
                    }
                }
            }
            // update
            Vector3 newPlayerPos = new Vector3(mousePos.x, mousePos.y, _depth);
            // Moving only after the test makes this position the start of next frame's segment.
            transform.position = newPlayerPos;
        }
        /// <summary>
        /// Starts cut.
        /// </summary>
        private void StartCutting() {
            if (_isCutting) {
                // A second press without a release first closes the previous stroke, so its trail
                // is detached.
                StopCutting();
            }
            _isCutting = true;
            _startCutPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 newPlayerPos = new Vector3(_startCutPos.x, _startCutPos.y, _depth);
            transform.position = newPlayerPos;
            // create trail
            _trail=Instantiate(_trailModel);
            _trail.startWidth = _thicknessRatio * MonoSingleton<GameBoard>.instance.cellSize;
            // Parented with zero local offset so the trail follows the blade; Clear drops any
            // points left over from the model.
            _trail.transform.parent = transform;
            _trail.transform.localPosition = Vector3.zero;
            _trail.Clear();
        }
        /// <summary>
        /// Stops cut.
        /// </summary>
        private void StopCutting() {
            _isCutting = false;
            if (_trail != null) {
                _trail.transform.parent = null;
                // Detached so it stays where it was drawn, then destroyed after one second.
                Destroy(_trail.gameObject,1);
            }
        }
    }
}
