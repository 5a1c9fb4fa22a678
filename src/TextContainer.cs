/*
 * Holds every UI string in English and Korean and hands them out by position. Start fills the
 * lists through InitEng and InitKor on the first instance only. GetString picks Korean when the
 * system language is Korean and forceENG is off, and English otherwise, using 1-based positions.
 * Loading-screen tips live in a second pair of lists. GetStartLoadString picks a random tip and
 * saves its index in PlayerPrefs, so GetFinishLoadString can show the same tip later.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextContainer : MonoBehaviour
{

    public static TextContainer instance;

    /// <summary>
    /// When true, English is used even on a Korean system.
    /// </summary>
    public bool forceENG = false;

    /// <summary>
    /// Parallel lists: the same position in each must hold the same text in the two languages.
    /// </summary>
    public List<string> listEngTexts = new List<string>();
    public List<string> listKorTexts = new List<string>();

    /// <summary>
    /// Tip lists, also parallel. The random index is drawn from the English count and used in both.
    /// </summary>
    public List<string> listLoadEngTexts = new List<string>();
    public List<string> listLoadKorTexts = new List<string>();

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            // Only the first instance fills the lists; a second one leaves its lists as they are.
            instance = this;

            InitEng();
            InitKor();
        }
    }

    public string GetStartLoadString()
    {
        // Range excludes the count, so the index is a valid English position.
        int selected = Random.Range(0, listLoadEngTexts.Count);

        // Saved so the finish screen repeats the same tip.
        PlayerPrefs.SetInt("loadText", selected);


        if (Application.systemLanguage == SystemLanguage.Korean && !forceENG)
        {
            return listLoadKorTexts[selected];

        }
        else
        {
            return listLoadEngTexts[selected];
        }
    }

    public string GetFinishLoadString()
    {
        // Falls back to the first tip if nothing was saved.
        int selected = PlayerPrefs.GetInt("loadText", 0);
        if (Application.systemLanguage == SystemLanguage.Korean && !forceENG)
        {
            return listLoadKorTexts[selected];

        }
        else
        {
            return listLoadEngTexts[selected];
        }



    }

    /// <summary>
    /// Positions are 1-based: address 1 returns the first entry, so address 0 is out of range.
    /// </summary>
    public string GetString(int address)
    {

        if (Application.systemLanguage == SystemLanguage.Korean && !forceENG)
        {
            return listKorTexts[address - 1];

        }
        else
        {
            return listEngTexts[address - 1];
        }
    }
    /// <summary>
    /// Code 0 gives English and any other code gives Korean. This ignores the system language and
    /// forceENG.
    /// </summary>
    public string GetString(int code,int address)
    {
        if (code == 0)
        {
            return listEngTexts[address - 1];

        }
        else
        {
            return listKorTexts[address - 1];
        }
    }
   





    /// <summary>
    /// Add appends, so entries already in the list (for example, from the Inspector) come first and
    /// shift every address.
    /// </summary>
    void InitEng()
    {
        listEngTexts.Add("Infomation");
        listEngTexts.Add("Achievement");
        listEngTexts.Add("Shop");
        listEngTexts.Add("Google");
        listEngTexts.Add("SETUP");
        listEngTexts.Add("START");
        listEngTexts.Add("ADGIFT");
        listEngTexts.Add("WRECKER ON THE BEACH!");
        listEngTexts.Add("Infomation Window");
        // Labels and units are separate entries, and their leading and trailing spaces are part of
        // the text.
        listEngTexts.Add("Total Distance = ");
        listEngTexts.Add(" meter");
        listEngTexts.Add("Total Time = ");
        listEngTexts.Add(" Sec" );
        listEngTexts.Add("Ditched Patrol = " );
        listEngTexts.Add(" People" );
        listEngTexts.Add("Your Coin = ");
        listEngTexts.Add(" Coins" );
        listEngTexts.Add("Attendance =" );
        listEngTexts.Add("day" );
        listEngTexts.Add("Receipt Window" );
        listEngTexts.Add("OK" );
        listEngTexts.Add("Cancel" );
        // These purchase texts state the coin amount and price as plain text.
        listEngTexts.Add("Get 100 coins, worth $1." );
        listEngTexts.Add("Get 250 coins, worth $2." );
        listEngTexts.Add("Get lucky 777coins, worth $3." );
        listEngTexts.Add("Animal Box" );
        listEngTexts.Add("You get an animal randomly." );
        listEngTexts.Add("Special Box" );
        listEngTexts.Add("You get an animal randomly beside you have one." );
        listEngTexts.Add("Shop Window" );
        listEngTexts.Add("Achievement Window" );
        listEngTexts.Add("Google Game Service" );
        // A "\n" inside an entry starts a new line in the displayed text.
        listEngTexts.Add("World Ranking!\nYour Coins :" );
        listEngTexts.Add("\nHigh Score :" );
        listEngTexts.Add("\nTime Attack :" );
        listEngTexts.Add("Leaderboard" );
        listEngTexts.Add("Setup Window" );
        listEngTexts.Add("Sound" );
        listEngTexts.Add("BGM" );
        listEngTexts.Add("PUSH Message" );
        listEngTexts.Add("EFFECT" );
        listEngTexts.Add("New Animal!" );
        listEngTexts.Add("CLOSE" );
        listEngTexts.Add("You've got coins!" );
        listEngTexts.Add("Total Coins :" );
        listEngTexts.Add("Waiting..." );
        listEngTexts.Add("Exit Window" );
        listEngTexts.Add("Do you really want to quit?" );
        listEngTexts.Add("Yes" );
        listEngTexts.Add("No" );
        listEngTexts.Add("You've got 100 coins" );
        listEngTexts.Add("You've got 250 coins" );
        listEngTexts.Add("You've got lucky 777 coins" );
        listEngTexts.Add("Notice" );
        listEngTexts.Add("You have no coins! OTL" );
        listEngTexts.Add("Reward" );
        listEngTexts.Add("Coins (" );
        listEngTexts.Add("Speed Increase (" );
        listEngTexts.Add("Hungry decrease (" );
        listEngTexts.Add("Start Bomb Increase (" );
        listEngTexts.Add("Start Poop Increase (" );
        listEngTexts.Add("\nYou've got It!." );
        listEngTexts.Add("Get" );
        listEngTexts.Add("New Achievement Complete!\nGet a gift from the achievements menu!" );
        listEngTexts.Add("Touch the screen, next page." );
        listEngTexts.Add("Hunger gage" );
        listEngTexts.Add("Your coins" );
        listEngTexts.Add("Ditched Patrol" );
        listEngTexts.Add("Score" );
        listEngTexts.Add("Pause" );
        listEngTexts.Add("Move operation panel" );
        listEngTexts.Add("Attack by poopoo" );
        listEngTexts.Add("Attack by bomb" );
        listEngTexts.Add("Tip for high score" );
        // One long entry with line breaks. It holds the whole tip page as a single address.
        listEngTexts.Add("You can get poopoo by eating food while hunger gage is full.\nWhen your animal eats while hungry, it is digested too quick and doesn't make poopoo anymore quickly.\nWhen the bomb goes off people around can be affected.\nWhen a patrol is knocked down, others around him are knocked down together.\nEach patrol have different speed.\nYou may run away longer once you ditch a fast patrol." );
        listEngTexts.Add("Minimap" );
        listEngTexts.Add("Blue spot : Player\nRed spot : Unbeatable Green spot : Food item\nBlack spot : Bomb item" );
        listEngTexts.Add("You have to gather all the animals." );
        listEngTexts.Add("Ranking" );
        listEngTexts.Add("You should logon Google service!" );
        listEngTexts.Add("Gift Arrived!" );
        listEngTexts.Add("Run Beach" );
        listEngTexts.Add("Resume" );
        listEngTexts.Add("Exit" );
        listEngTexts.Add("Score" );
        listEngTexts.Add("Name" );
        listEngTexts.Add("Rank" );
        listEngTexts.Add("Weekly Ranking" );
        listEngTexts.Add("Continue(AD)" );
        listEngTexts.Add("Go Lobby" );
        listEngTexts.Add("Daily" );
        listEngTexts.Add("Weekly" );
        listEngTexts.Add("All Time" );
        listEngTexts.Add("Total View" );
        listEngTexts.Add("Select Rank Type!" );
        listEngTexts.Add("You should login through google to use this service." );
        listEngTexts.Add("Login" );
        listEngTexts.Add("Select Stage!" );
        listEngTexts.Add("Beach" );
        listEngTexts.Add("Football Stadium" );
        listEngTexts.Add("Baseball Stadium" );
        listEngTexts.Add("AD Bonus : Huge Mode + Bomb1 + Poop1" );
        listEngTexts.Add("Golf Field" );
        listEngTexts.Add("My Friends" );
        listEngTexts.Add("Swings Minimons\nAction Rpg\nComing soon!" );
        listEngTexts.Add("Very intuitive control and simple game rule allowing a user to play the game in one hand.\n\nCombination of predictions and selections on various results hidden beneath the game!" );


        // Loading tips, in the same order as listLoadKorTexts.
        listLoadEngTexts.Add("MR. D. H SAYS\n\nDO A POOP AS MANY TIMES AS YOU CAN, OR IT'S USELESS");
        listLoadEngTexts.Add("3DAYS RANKING #1 SEO SAYS\n\nWATCH OUT WHEN YOUR PET RUN BEHIND STRUCTURE.");
        listLoadEngTexts.Add("YOU CAN SEE A COIN IF YOUR PET KNOCK DOWN A PATROL.");
        listLoadEngTexts.Add("PET CAN GATHER POOP IF YOUR PET IS FULL ENOUGH.");
        listLoadEngTexts.Add("SOUNDS LIKE ANIMAL BUT IT'S HUMAN VOICE:P");
        listLoadEngTexts.Add("DO NOT USE ANY KNOW-HOW FROM THIS GAME IN YOUR LIFE.");
        listLoadEngTexts.Add("YOU CAN KNOCK DOWN MANY PATROLS IF YOUR PET POOP IN A NARROW ROAD.");
        listLoadEngTexts.Add("PET WITHOUT LEASH IS DANGEROUS IN PUBLIC.");
        listLoadEngTexts.Add("YOU CAN CHECK YOUR LANK AT HALL OF FAME.\n\nYOU CAN TRANSFER SOCIAL RANK TO WORLD RANK MOVING SIDE BAR(UPPER RIGHT).");
        listLoadEngTexts.Add("USE SPECIAL BOX ONLY IF YOU COLLECT MANY PETS ALREADY.");
        listLoadEngTexts.Add("DO NOT THROW AWAY BOMB TO PEOPLE.");
        listLoadEngTexts.Add("NEVER IMITATE THIS GAME THOSE WHO ARE PREGNANT AND CHILDREN.");
        listLoadEngTexts.Add("NEVER IMITATE THIS GAME THOSE WHO ARE NOT PREGNANT NOR CHILDREN.");
        listLoadEngTexts.Add("THANK YOU SO MUCH FOR EVERYONE WHO HELPED ME TO MAKE THIS GAME:)");
        listLoadEngTexts.Add("THANK YOU SO MUCH FOR EVERYONE WHO ENJOY AND SPREAD THIS GAME TO OTHERS:)");


    }

    void InitKor()
    {
        // Has to mirror InitEng entry for entry, because GetString uses the same position in both
        // lists.
        listKorTexts.Add("정보");
        listKorTexts.Add("업적");
        listKorTexts.Add("상점");
        listKorTexts.Add("구글");
        listKorTexts.Add("설정");
        listKorTexts.Add("시작");
        listKorTexts.Add("선물받기");
        listKorTexts.Add("해변을 엉망으로 만들자!");
        listKorTexts.Add("사용자 기록" );
        listKorTexts.Add("총 거리 = ");
        listKorTexts.Add(" 미터");
        listKorTexts.Add("총 시간 =");
        listKorTexts.Add(" 초");
        listKorTexts.Add("따돌린 경비 =" );
        listKorTexts.Add(" 명" );
        listKorTexts.Add("먹은 코인 =" );
        listKorTexts.Add(" 개" );
        listKorTexts.Add("출석 일수 =" );
        listKorTexts.Add(" 일" );
        listKorTexts.Add("결제내용" );
        listKorTexts.Add("확인" );
        listKorTexts.Add("취소" );
        listKorTexts.Add("코인 100개를 1달라에 구매합니다." );
        listKorTexts.Add("코인 250개를 2달라에 구매합니다." );
        listKorTexts.Add("행운의 코인 777개를 3달라에 구매합니다." );
        listKorTexts.Add("동물 상자" );
        listKorTexts.Add("랜덤으로 1종의 동물을 뽑습니다." );
        listKorTexts.Add("스페셜 상자" );
        listKorTexts.Add("랜덤으로 1종의 동물을 뽑습니다.\n중복되는 동물은 뽑지 않습니다." );
        listKorTexts.Add("상점 윈도우" );
        listKorTexts.Add("업적 윈도우" );
        listKorTexts.Add("구글 게임 서비스" );
        listKorTexts.Add("글로벌 랭킹!\n코인 획득 : " );
        listKorTexts.Add("\n하이스코어 :" );
        listKorTexts.Add("\n타임어택 :" );
        listKorTexts.Add("랭킹보드" );
        listKorTexts.Add("설정 윈도우" );
        listKorTexts.Add("사운드" );
        listKorTexts.Add("배경음악" );
        listKorTexts.Add("선물 알림" );
        listKorTexts.Add("특수 효과" );
        listKorTexts.Add("새로운 동물친구!" );
        listKorTexts.Add("닫기" );
        listKorTexts.Add("금화를 얻었습니다!" );
        listKorTexts.Add("총 금화 :" );
        listKorTexts.Add("대기중..." );
        listKorTexts.Add("종료 윈도우" );
        listKorTexts.Add("진짜로 종료 하시겠습니까?" );
        listKorTexts.Add("예" );
        listKorTexts.Add("아니오" );
        listKorTexts.Add("코인 100개를 추가하였습니다." );
        listKorTexts.Add("코인 250개를 추가하였습니다." );
        listKorTexts.Add("코인 777개를 추가하였습니다." );
        listKorTexts.Add("알림" );
        listKorTexts.Add("돈이 없습니다. OTL" );
        listKorTexts.Add("보상 : " );
        listKorTexts.Add("코인 (" );
        listKorTexts.Add("기본속도 증가 (" );
        listKorTexts.Add("배고픔 감소 (" );
        listKorTexts.Add("기본 폭탄 증가 (" );
        listKorTexts.Add("기본 응가 증가 (" );
        listKorTexts.Add("\n을 받으셨습니다." );
        listKorTexts.Add("받기" );
        listKorTexts.Add("새로운 업적을 완수하셨습니다.\n업적 메뉴에서 선물을 받으세요!" );
        listKorTexts.Add("화면을 터치를 하시면 다음설명으로 넘어갑니다." );
        listKorTexts.Add("배고픔 게이지" );
        listKorTexts.Add("획득한 코인" );
        listKorTexts.Add("따돌린 경비" );
        listKorTexts.Add("스코어" );
        listKorTexts.Add("일시 정지 버튼" );
        listKorTexts.Add("이동용 패드" );
        listKorTexts.Add("응가 투척 버튼" );
        listKorTexts.Add("폭탄 투척 버튼" );
        listKorTexts.Add("고득점을 위한 게임팁" );
        listKorTexts.Add("배고픔게이지가 최대일때 음식을 먹으면 똥이 생성됨\n배고플때 음식을 먹으면 모두 소화되어 똥이 생성되지 않습니다.\n폭탄이 터지면 근처에 있는 다른사람도 영향을 받습니다.\n넘어진 경비의 주변 사람도 일정 확률로 같이 넘어집니다.\n모든 경비의 속도는 같지 않습니다.\n빠른속도의 경비를 우선 따돌리면 오래 도망칠수 있습니다." );
        listKorTexts.Add("미니맵" );
        listKorTexts.Add("파란색 : 플레이어 위치\n붉은색 : 무적 아이템\n초록색 : 음식 아이템\n검은색 : 폭탄 아이템" );
        listKorTexts.Add("모든 동물을 모으셨습니다." );
        listKorTexts.Add("명예의 전당" );
        listKorTexts.Add("구글 서비스에 로그인 하셔야 합니다." );
        listKorTexts.Add("선물이 도착하였습니다!" );
        listKorTexts.Add("런비치" );
        listKorTexts.Add("이어하기" );
        listKorTexts.Add("종료하기" );
        listKorTexts.Add("스코어" );
        listKorTexts.Add("이름" );
        listKorTexts.Add("랭킹" );
        listKorTexts.Add("주간 랭킹" );
        listKorTexts.Add("이어하기(광고)" );
        listKorTexts.Add("로비로 가기" );
        listKorTexts.Add("일간랭킹" );
        listKorTexts.Add("주간랭킹" );
        listKorTexts.Add("모든랭킹" );
        listKorTexts.Add("모든 정보 조회" );
        listKorTexts.Add("보고싶은 랭크를 선택하시요!" );
        listKorTexts.Add("이 서비스의 이용에는 구글 로그인이 필요합니다." );
        listKorTexts.Add("로그인" );
        listKorTexts.Add("스테이지를 선택하세요!" );
        listKorTexts.Add("해변" );
        listKorTexts.Add("축구 경기장" );
        listKorTexts.Add("야구 경기장" );
        listKorTexts.Add("광고 보상 : 거대화 + 폭탄1 + 응가1" );
        listKorTexts.Add("골프장" );
        listKorTexts.Add("친구들!" );
        listKorTexts.Add("스윙즈 미니몬스\n액션 RPG\n4월말 출시!" );
        listKorTexts.Add("한 손 플레이가 가능한 직관적인 컨트롤과 심플한 게임 룰\n\n그 속에 숨겨진 다양한 결과에 대한 예측과 선택의 조화" );

        // Korean loading tips, in the same order as the English ones.
        listLoadKorTexts.Add("D. H Park님\n\n똥 아끼다 정말 똥 됨 있을때 막 싸시길!");
        listLoadKorTexts.Add("3일간 랭킹 1위 서XX님\n\n집뒤를 지나갈때는 늘 조심하자!");
        listLoadKorTexts.Add("가드를 따돌리면 동전이 나옵니다.");
        listLoadKorTexts.Add("배부를때 음식을 먹어야 똥을 쌉니다!");
        listLoadKorTexts.Add("사운드는 동물이지만 사람이 녹음합니다.");
        listLoadKorTexts.Add("게임에서 얻은 지식을 실생활에 사용하시면 큰일납니다.");
        listLoadKorTexts.Add("좁은길에 똥을싸야 많이 넘어뜨립니다.");
        listLoadKorTexts.Add("공공장소에서 목줄을 안한 동물은 위험합니다.");
        listLoadKorTexts.Add("명예의 전당에서는 전세계 랭크를 확인하실수 있습니다.\n오른쪽 소셜을 전체로 바꾸시면 세계 랭크로 볼수 있습니다.");
        listLoadKorTexts.Add("스패셜 박스는 검은 펫이 얼마 안남았을때 사용해주세요");
        listLoadKorTexts.Add("사람에게 폭탄을 던지면 안됩니다.");
        listLoadKorTexts.Add("임산부나 노약자 어린이는 흉내를 삼가해주세요");
        listLoadKorTexts.Add("임산부나 노약자 어린이가 아니어도 흉내를 삼가해주세요");
        listLoadKorTexts.Add("게임 제작및 홍보에 도움을 주신분들께 감사드립니다.");
        listLoadKorTexts.Add("게임을 플레이 해주신 모든분께 감사드립니다.");



    }

    public void OnDestroy()
    {
        // Clears the static reference so a later TextContainer can register.
        instance = null;
    }
}
