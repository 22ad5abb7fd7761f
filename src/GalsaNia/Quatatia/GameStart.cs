using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Events;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.Notification;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Settings;
using GalsaNia.Quatatia.Modules.Templates;
using GalsaNia.Quatatia.Modules.Triggers;
using GalsaNia.Quatatia.Modules.Triggers.Actions;
using GalsaNia.Quatatia.Modules.Triggers.Conditions;
using GalsaNia.Quatatia.Modules.Windows;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Buildings;
using GalsaNia.Quatatia.Park.Simulation;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.User;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia
{
    /// <summary>
    /// The behaviour the engine starts the game with. Awake registers the services and asks the
    /// server for the templates; once they are all in, the services are initialized in PriorityNum
    /// order, and once those have their data the tasks start. It also creates what the scene
    /// holds: the window and popup managers, the loading screen, the HUD, the guild building and
    /// its context menu.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        private ServiceLocator _services;
        private RemoteServices _remoteServices;
        private ParkBackendSimulation _simulation;
        private List<ITemplateRequest> _templateRequests;
        private List<InitializableService> _initializableServices;
        private bool _servicesInitialized;

        public WindowManager WindowManager { get; private set; }

        public PopupManager PopupManager { get; private set; }

        public LoadingScreen LoadingScreen { get; private set; }

        public GuildMemberParkUi Hud { get; private set; }

        /// <summary>
        /// The HUD in the park of a user visited from the guild's invites.
        /// </summary>
        public GuildApplicantParkUi ApplicantHud { get; private set; }

        public GameEntity GuildBuilding { get; private set; }

        public BuildingContextMenu ContextMenu { get; private set; }

        /// <summary>
        /// Empty until the services have their data.
        /// </summary>
        public List<VOTaskCondition> Tasks { get; private set; }

        /// <summary>
        /// True while the start is not done or a web call or coroutine is waiting.
        /// </summary>
        public bool IsBusy
        {
            get { return Tasks.Count == 0 || _remoteServices.HasQueuedMessages || PlayerLoop.HasPendingWork; }
        }

        /// <summary>
        /// Shows the window of the given type, as a button of the game would.
        /// </summary>
        public void Open(Type window)
        {
            _services.GetService<IMessageBus>().Publish(new Navigate(this, window, NavigateAction.Show, WindowMode.ShowOverlay));
        }

        /// <summary>
        /// Runs a park simulation tick now.
        /// </summary>
        public void Tick()
        {
            _simulation.Tick();
        }

        private void Awake()
        {
            JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "settings.json")));
            string serverUrl = Environment.GetEnvironmentVariable("GUILD_SERVER_URL") ?? (string)settings["server_url"];
            string userId = Environment.GetEnvironmentVariable("GUILD_USER_ID") ?? (string)settings["user_id"];

            ServiceLocator.Reset();
            _services = ServiceLocator.Instance;
            _remoteServices = new RemoteServices(serverUrl, userId, new EpochTimeConverter(), new MongoIdConverter(), new GuildContestConverter(), new ActionConverter());
            _services.AddService(new MessageBus());
            _services.AddService(_remoteServices);
            _services.AddService(gameObject.AddComponent<CoroutineStarter>());
            _services.AddService(new GameConstants());
            Register<UserService>();
            Register<UserManager>();
            Register<BalanceProvider>();
            Register<PaymentService>();
            Register<PaymentManager>();
            Register<ProductService>();
            Register<ProductManager>();
            Register<EventManager>();
            Register<SettingsManager>();
            Register<ParkService>();
            Register<InstanceManager>();
            Register<SimulationService>();
            _simulation = Register<ParkBackendSimulation>();
            Register<GuildService>();
            Register<GuildHistory>();
            Register<GuildManager>();
            Register<GuildDonationHistory>();

            _templateRequests = _services.GetServices<ITemplateRequester>().Select(r => r.GetRequest()).ToList();
            foreach (ITemplateRequest request in _templateRequests)
            {
                WebMessage message = _remoteServices.CreateMessage();
                message.Service = request.Category;
                message.Method = request.Call;
                message.Args = new object[0];
                _remoteServices.QueueMessage(request, message);
            }

            _initializableServices = _services.GetServices<InitializableService>().OrderBy(s => s.PriorityNum).ToList();
            Tasks = new List<VOTaskCondition>();
            CreateScene();
        }

        private void Update()
        {
            _remoteServices.Update();
            _simulation.Update();

            if (!_servicesInitialized && _templateRequests.All(r => r.IsDone))
            {
                ITemplateRequest failed = _templateRequests.FirstOrDefault(r => r.Error != null);
                if (failed != null)
                {
                    Debug.LogErrorFormat("[Start] {0}.{1} failed: {2} {3}", failed.Category, failed.Call, failed.Error.code, failed.Error.message);
                    enabled = false;
                    return;
                }

                _servicesInitialized = true;
                foreach (InitializableService service in _initializableServices)
                {
                    service.Initialize();
                }
            }

            if (_servicesInitialized && Tasks.Count == 0 && _initializableServices.All(s => s.IsInitializedSelf))
            {
                Tasks.Add(new GuildJoinedCondition());
                Tasks.Add(new GuildContestCardsDonatedCondition());
                Tasks.Add(new ProfilePictureChangedCondition());
                foreach (VOTaskCondition task in Tasks)
                {
                    task.Start(_services.GetService<IMessageBus>());
                }
            }
        }

        private T Register<T>()
        {
            T service = _services.BuildInstance<T>();
            _services.AddService(service);
            return service;
        }

        private void CreateScene()
        {
            WindowManager = Prefabs.Build<WindowManager>(transform);
            WindowManager.Activate();
            PopupManager = Prefabs.Build<PopupManager>(transform);
            PopupManager.Activate();
            LoadingScreen = Prefabs.Build<LoadingScreen>(transform);
            LoadingScreen.Activate();

            // The HUD shows the visited member's name and the button home only in a member's park.
            Hud = Prefabs.Build<GuildMemberParkUi>(transform);
            Hud.ForeignParkUi = new[] { Hud.MemberName.gameObject, Hud.CloseButton.gameObject };
            Hud.OwnParkUi = new GameObject[0];
            foreach (GameObject foreign in Hud.ForeignParkUi)
            {
                foreign.SetActive(false);
            }

            Hud.Activate();
            ApplicantHud = Prefabs.Build<GuildApplicantParkUi>(transform);
            ApplicantHud.Activate();

            GuildBuilding = new GameEntity();
            GuildBuilding.AddModule(new GuildBuildingModule(new BuildingDataProvider(new VOBuilding()), _services.GetService<IMessageBus>()));
            ContextMenu = Prefabs.Build<BuildingContextMenu>(transform);
            ContextMenu.Hide();

            // The board's sticker picker holds the sticker list and is hidden until it is opened.
            Prefabs.SetLayout<GuildNotificationWindow>(board =>
            {
                board.StickerList.transform.SetParent(board.StickerSelectionBase.transform, false);
                board.StickerSelectionBase.SetActive(false);
            });
        }
    }
}
