// Injected by the Panorama cobrowse window into each cobrowse agent page. It makes the window's host
// object reachable as GlanceCB, gives the window the GLANCE.Panorama calls it makes, and passes the
// answers that arrive as session messages back to the window.
(function () {
  var GlanceCB = window.GlanceCB = chrome.webview.hostObjects.GlanceCB;
  var agent = GLANCE.Cobrowse.Agent;

  GLANCE.Panorama = {
    Cobrowse: {
      requestRemoteControl: function (enable) {
        agent.sendSessionMessage('rcrequest', { enable: enable });
      }
    },
    Screenshare: {
      // direction is 'forward' to show this screen, 'reverse' to view the other side's.
      addScreenshare: function (key, direction) {
        agent.sendSessionMessage('screenshare', { key: key, direction: direction });
      },
      closeScreenshare: function () {
        agent.sendSessionMessage('screenshare', { close: true });
      }
    },
    Video: {
      toggleVideo: function () {
        agent.sendSessionMessage('video', { toggle: true });
      }
    }
  };

  agent.addEventListener('rcresponse', function (answer) {
    GlanceCB.RcRequestEvent(JSON.stringify(answer), answer.response).catch(console.error);
  });
  agent.addEventListener('screensharestate', function (answer) {
    GlanceCB.ScreenshareEvent(answer.state).catch(console.error);
  });
  agent.addEventListener('videostate', function (answer) {
    GlanceCB.VideoEvent(JSON.stringify(answer)).catch(console.error);
  });
  agent.addEventListener('videopaused', function (answer) {
    GlanceCB.VideoPaused(JSON.stringify(answer), !!answer.paused).catch(console.error);
  });

  GlanceCB.Active(new URLSearchParams(location.search).get('maincid') || '').catch(console.error);
})();
