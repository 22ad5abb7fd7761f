/*
 * Popup that explains a contest before the guild joins it. ProcessData stores the contest and the
 * permission flag, registerServices resolves the product and contest managers, and Init then fills
 * the character sprite and description and shows one of two buttons. Participate asks the contest
 * manager to join the stored contest and then closes the popup.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using UnityEngine.UI;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestParticipationInfoNotification : AbstractNotification<GuildContestParticipationInfoNotificationData>
  {
	public Image Character;
    public Text Description;

    public GameObject ParticipateButton;
    public GameObject OkButton;

    private IGuildContest _contest;
    private IProductManager _productManager;
    private IGuildContestManager _contestManager;
    private bool _participateEnabled;

    protected override void ProcessData(GuildContestParticipationInfoNotificationData data)
    {
      _contest = data.Contest;
      _participateEnabled = data.ParticipateEnabled;
    }

    protected override void registerServices()
    {
      base.registerServices();
      _productManager = _serviceLocator.GetService<IProductManager>();
      _contestManager = _serviceLocator.GetService<IGuildManager>().GetContestManager();
    }

    protected override void Init()
    {
      base.Init();
      // Only animal contests set the sprite and description; other contest types keep what the
      // prefab shows.
      if (_contest is AnimalContest)
      {
        Character.sprite = IconUtils.GetIcon(_contest.Provider);
        var product = _productManager.GetTemplate(((AnimalContest)_contest).ProductId);
        // The localization key is the template id plus "_contest_description", with the product's
        // translated name filled into the product placeholder.
        Description.text = Loca.Get(_contest.TemplateId + "_contest_description", "product", product.Translation);
      }

      // Exactly one of the two buttons is visible: Participate when allowed, otherwise OK.
      ParticipateButton.SetActive(_participateEnabled);
      OkButton.SetActive(!_participateEnabled);
    }

    public void Participate()
    {
      _contestManager.ParticipateInContest(_contest.Id);
      Close();
    }
  }
}
