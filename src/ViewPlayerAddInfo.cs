/*
 * Manages the small status badges on one seat: the dealer sign, child badges such as the
 * tournament-winner badge, and, outside the zero position, the camera-on and camera-off icons. All
 * of them sit in one list addressed by TypeAddInfo values and fixed indexes. That list is built in
 * LoadChild and extended in InitAddInfo. Server updates arrive through OnReceive while the object
 * is enabled.
 */
using CYDARIA.Packet;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewPlayerAddInfo : MonoBehaviour, IReceive
{
    private bool _isZeroPosition = false;
    int _parentSeatNo = -1;
    private DownloadTexture _downloader;


    [SerializeField]
    private GameObject objRoot;
    [SerializeField]
    private GameObject spriteDealer;

    /// <summary>
    /// Index 0 holds the dealer sprite, then the children in hierarchy order, skipping "spriteCam".
    /// Camera-on and camera-off are appended last. Index 1 holds the tournament badge, and
    /// SetCamStatus expects the camera icons at 3 and 4.
    /// </summary>
    List<GameObject> _addInfoObj = new List<GameObject>();
    List<TypeAddInfo> _curOpendList = new List<TypeAddInfo>();


    void Awake()
    {
        _downloader = this.GetComponent<DownloadTexture>();
        LoadChild();
    }

    private void LoadChild()
    {
        // The list is filled only once, whether Awake or InitAddInfo runs first.
        if (_addInfoObj.Count != 0)
        {
            return;
        }

        _addInfoObj.Add(spriteDealer);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Equals("spriteCam"))
            {
                continue;
            }
            _addInfoObj.Add(transform.GetChild(i).gameObject);
        }
    }

    private void OnEnable()
    {
        ServerManager.instance._eReceiveResData += OnReceive;
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
        OffAddinfoAll();

        if (!_isZeroPosition)
        {
            if (_addInfoObj.Count > 0)
            {
                if (_addInfoObj.Count > 3)
                {
                    _addInfoObj[3].SetActive(false);
                }
                if (_addInfoObj.Count > 4)
                {
                    _addInfoObj[4].SetActive(false);
                }
            }
        }
    }

    public void InitAddInfo(int parentSeatNo, bool isZeroPosition = false)
    {
        _isZeroPosition = isZeroPosition;
        _parentSeatNo = parentSeatNo;

        LoadChild();

        // The zero position gets no camera icons. This keeps the list two entries shorter and
        // makes CHANGE_CAM_STATUS a no-op there.
        if (!isZeroPosition)
        {
            var t = this.transform.parent;
            _addInfoObj.Add(objRoot.transform.Find("Infor/userInfor/spriteCamOn").gameObject);
            _addInfoObj.Add(objRoot.transform.Find("Infor/userInfor/spriteCamOff").gameObject);
        }

        // The player's own seat shows its badge right away, without waiting for a server message.
        if (_parentSeatNo == DataManager.instance.mMySeatNo)
        {
            OnReceive(TypeProtocol.TOURNAMENT_BADGE);
        }
    }

    void SetTournamentBadge(int tmCode)
    {
        _downloader.DownLoadTournamentChipOrRing(tmCode.ToString(), (spriteChip) =>
        {
            _addInfoObj[1].GetComponent<Image>().sprite = (spriteChip);
        });
    }

    public void OnReceive(TypeProtocol type)
    {
        if (type.Equals(TypeProtocol.CHANGE_CAM_STATUS))
        {
            if (_isZeroPosition)
            {
                return;
            }
            SetCamStatus(DataManager.instance.CheckVideoChat(_parentSeatNo));
        }
        else if (type.Equals(TypeProtocol.TOURNAMENT_BADGE))
        {
            // A badge code above 0 shows the winner badge and downloads its sprite into entry 1.
            // Zero or below hides entry 1.
            var code = DataManager.instance.mMyGameInfo.players[_parentSeatNo].tm_badge_code;
            if (code > 0)
            {
                SetAddInfo(TypeAddInfo.TOURNAMENT_WINNER);
                SetTournamentBadge(code);
            }
            else
            {
                _addInfoObj[1].SetActive(false);
            }
        }
    }

    void SetCamStatus(bool isOn)
    {
        _addInfoObj[3].SetActive(isOn);
        _addInfoObj[4].SetActive(!isOn);
    }

    public void SetAddInfo(TypeAddInfo newType)
    {
        // The enum value is used directly as the list index, so TypeAddInfo order must match the
        // list order.
        _addInfoObj[(int)(newType)].SetActive(true);
    }

    public void OffAddInfo(TypeAddInfo offType)
    {
        _addInfoObj[(int)(offType)].SetActive(false);
    }

    public void OffAddinfoAll()
    {
        // Skips entries 1 and 2 and the last two entries. For example, with five entries the loop
        // runs for i below 3, which turns off only index 0.
        for (int i = 0; i < _addInfoObj.Count - 2; i++)
        {
            if (i == 1 || i == 2)
            {
                continue;
            }

            _addInfoObj[i].SetActive(false);
        }
    }
}
