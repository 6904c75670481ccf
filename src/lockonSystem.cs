/*
 * Every 0.25 s during the start and playing phases, this scans the other players plus the local
 * player for the nearest living machine that is inside lock-on range and inside a forward cone. A
 * machine becomes the lock target only when the same machine is found on two scans in a row.
 * Between scans a lock progress value fills from 0 to 1 at a rate set by processing speed, doubled
 * under override and, for machines with _isMine false, scaled by the AI level. With _isMine set,
 * target and progress go to commonVariables and are copied into machineStatus; otherwise they go
 * only to machineStatus, together with a rear candidate.
 */
using UnityEngine;

public class lockonSystem : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last scan. Start seeds it with a random 0–0.3 s, so instances do not all
    /// scan on the same frame.
    /// </summary>
    float _timer;
    /// <summary>
    /// Lock progress from 0 to 100. It is reset to 0 whenever there is no lock target and is
    /// published multiplied by 0.01.
    /// </summary>
    float _lockTimer;

    GameObject _target;
    /// <summary>
    /// Candidate from the previous scan. A new candidate is held here for one scan before it is
    /// published, so a lock needs at least one extra scan (about 0.25 s).
    /// </summary>
    GameObject _targetTmp;
    /// <summary>
    /// Rear candidate for machines with _isMine false. It is only tested for entries closer than
    /// the forward candidate found so far, and a later entry overwrites an earlier one.
    /// </summary>
    GameObject _targetB;
    public bool _isMine;
    public machineStatus _machineStatus;

    public GameObject[] _allMachines;

    public float _targetRange;

    public aiMaster _aiMaster;

    void Start()
    {
        _timer = Random.Range(0f, 0.3f);
        _lockTimer = 0f;
    }

    void Update ()
    {
        // Scanning and lock progress only run in the start and playing race phases. Outside them
        // the last published target and progress stay as they were.
        if (commonVariables._cv_raceStatus == (int)tmpRaceStatus.START || commonVariables._cv_raceStatus == (int)tmpRaceStatus.PLAYING)
        {
            _timer += Time.deltaTime;
            if (_timer > 0.25f)
            {
                _timer = 0f;
                _target = null;
                _targetB = null;
                // Stands in for "no candidate yet". Anything farther than lock-on range is
                // rejected further down anyway.
                float _nearDist = 9999f;

                // Built fresh on every scan, with the local player appended last so other machines
                // can target it. The machine running this component is skipped in the loop.
                GameObject[] _allMachines = new GameObject[commonVariables._otherPlayers.Length + 1];

                commonVariables._otherPlayers.CopyTo(_allMachines, 0);
                _allMachines[_allMachines.Length - 1] = commonVariables._myPlayer;


                foreach (GameObject _go in _allMachines)
                {
                    if (_go != this.gameObject && _go != null)
                    {
                        // Every entry is expected to carry a machineStatus. Machines at 0 health
                        // or below are never candidates.
                        int _hp = _go.GetComponent<machineStatus>()._currentHealth;
                        if (_hp > 0)
                        {
                            float _dist = Vector3.Distance(_go.transform.position, this.transform.position);
                            if (_dist < _nearDist)
                            {
                                // The local player's range comes from playerParameter. Other
                                // machines use their own machineStatus range.
                                float _tmpLR = playerParameter._lockonRange;
                                if (!_isMine)
                                {
                                    _tmpLR = _machineStatus._lockonRange;
                                }


                                if (_dist <= _tmpLR)
                                {
                                    Vector3 _diff = _go.transform.position - transform.position;

                                    // The dot product of the local right axis with the unit
                                    // direction to the other machine is the sideways cosine. A
                                    // limit of |0.6| keeps targets within about 37 degrees either
                                    // side: straight ahead gives 0, while 45 degrees off gives
                                    // about 0.71 and is rejected.
                                    Vector3 _selfDirection = transform.TransformDirection(Vector3.right);

                                    Vector3 _selfDirectionFB;
                                    // While turned, the machine faces along its local back axis,
                                    // so the forward cone flips with it.
                                    if (!_machineStatus._isTurned)
                                    {
                                        _selfDirectionFB = transform.TransformDirection(Vector3.forward);
                                    }
                                    else
                                    {
                                        _selfDirectionFB = transform.TransformDirection(-Vector3.forward);
                                    }

                                    float _dotResL = Vector3.Dot(_selfDirection, _diff.normalized);
                                    float _dotResFB = Vector3.Dot(_selfDirectionFB, _diff.normalized);

                                    if (Mathf.Abs(_dotResL) < 0.6f && _dotResFB > 0f)
                                    {
                                        // A candidate must be nearer than every earlier one to be
                                        // accepted, so the last value written here belongs to the
                                        // final target and lies between -0.6 and 0.6.
                                        _machineStatus._lockonAngle = _dotResL;
                                        _target = _go;
                                        _nearDist = _dist;
                                    }

                                    // Machines with _isMine false also test the local back axis,
                                    // whatever _isTurned says, to find a target behind them with
                                    // the same side limit.
                                    if (!_isMine)
                                    {
                                        _selfDirectionFB = transform.TransformDirection(-Vector3.forward);
                                        _dotResFB = Vector3.Dot(_selfDirectionFB, _diff.normalized);
                                        if (Mathf.Abs(_dotResL) < 0.6f && _dotResFB > 0f)
                                        {
                                            _targetB = _go;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (_isMine)
                {

                    if (_target == null)
                    {
                        commonVariables._lockTarget = null;
                        _targetTmp = null;

                    }
                    else
                    {
                        // A candidate is confirmed only when it matches the previous scan. A new
                        // candidate clears the lock and starts the one-scan wait.
                        if (_targetTmp == _target)
                        {
                            commonVariables._lockTarget = _targetTmp;
                        }
                        else if (_targetTmp != _target)
                        {
                            commonVariables._lockTarget = null;
                            _targetTmp = _target;
                        }
                    }
                    // The local player's machineStatus mirrors the shared lock target, so both
                    // read the same value.
                    _machineStatus._lockTarget = commonVariables._lockTarget;
                }
                else
                {
                    if (_target == null)
                    {
                        _machineStatus._lockTarget = null;
                        _targetTmp = null;

                    }
                    else
                    {
                        if (_targetTmp == _target)
                        {
                            _machineStatus._lockTarget = _targetTmp;
                        }
                        else if (_targetTmp != _target)
                        {
                            _machineStatus._lockTarget = null;
                            _targetTmp = _target;
                        }
                    }
                    _machineStatus._lockTargetBehind = _targetB;
                }
            }


            // Progress accumulates every frame, not only on scan frames, so the rate is
            // independent of the 0.25 s scan interval.
            if (_isMine)
            {
                if (commonVariables._lockTarget != null)
                {
                    if (!_machineStatus._enabledOverride)
                    {
                        // At a processing speed of 120, the timer reaches 100 in about 0.83 s, or
                        // about 0.42 s under override.
                        _lockTimer += Time.deltaTime * playerParameter._processingSpeed;
                    }
                    else
                    {
                        _lockTimer += Time.deltaTime * playerParameter._processingSpeed * 2f;
                    }

                    // Clamped so that the published progress never exceeds 1.
                    if (_lockTimer > 100f)
                    {
                        _lockTimer = 100f;
                    }
                    commonVariables._lockProgress = _lockTimer * 0.01f;

                    _machineStatus._lockProgress = commonVariables._lockProgress;
                }
                else
                {
                    _lockTimer = 0f;
                    commonVariables._lockProgress = 0f;

                    _machineStatus._lockProgress = commonVariables._lockProgress;
                }
            }
            else
            {
                // The coefficient works out as 1 + (level × 0.1 − 1) / 2. Level 10 gives 1, level
                // 0 gives 0.5 and level 20 gives 1.5, so lower AI levels lock more slowly.
                float _cpuLevelCoe = _aiMaster._cpuLevel*0.1f;
                _cpuLevelCoe -= 1f;
                _cpuLevelCoe *= 0.5f;
                _cpuLevelCoe += 1f;
                if (_machineStatus._lockTarget != null)
                {
                    if (!_machineStatus._enabledOverride)
                    {
                        _lockTimer += Time.deltaTime * _machineStatus._processingSpeed * _cpuLevelCoe;
                    }
                    else
                    {
                        _lockTimer += Time.deltaTime * _machineStatus._processingSpeed * 2f * _cpuLevelCoe;
                    }

                    if (_lockTimer > 100f)
                    {
                        _lockTimer = 100f;
                    }
                    _machineStatus._lockProgress = _lockTimer * 0.01f;
                }
                else
                {
                    // Losing the target drops progress straight to 0, so a lock never resumes
                    // where it stopped.
                    _lockTimer = 0f;
                    _machineStatus._lockProgress = 0f;
                }
                
            }
        }
    }

}
