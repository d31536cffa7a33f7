using System;
using System.IO;
using UnityEngine;

// What the job tests do at the host as a player: type commands, find their tank, drive it.
static class Play {

    // The lines typed at the host; what it answered.
    public static string Do(params string[] lines) {
        StringWriter output = new StringWriter();
        foreach (string line in lines) Host.GameHost.Command(line, output);
        return output.ToString();
    }

    // What the game logs (Debug.Log goes to standard output) while the lines are typed.
    public static string Log(params string[] lines) {
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try {
            Do(lines);
        } finally {
            Console.SetOut(stdout);
        }
        return log.ToString();
    }

    // The player's tank.
    public static GameEntity Mine(GameContext game) {
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID == MyInfoData.ID && tank.hasGameObject) return tank;
        return null;
    }

    // A shell that takes all of the target's health, as ShellCtrl reports a hit: the shooter's, else another
    // tank's, else an unseen tank's (the tutorial's first minutes have no other).
    public static void ShotDead(GameContext game, GameEntity target, GameEntity shooter = null) {
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (shooter == null && tank.iD.ID != MyInfoData.ID && tank != target && tank.hasGameObject) shooter = tank;
        target.isInvincible = false;
        GameEntity shell = game.CreateEntity();
        shell.AddID(shooter != null ? shooter.iD.ID : target.iD.ID + 1);
        shell.AddName(shooter != null ? shooter.name.name : "shooter");
        shell.AddPosition(target.position.position);
        shell.AddAttackRange(1);
        shell.AddHurtValue(target.currentHealth.currentHealth + 1);
        shell.AddShellType(ShellTypeEnum.PaoDan);
        shell.isShell = true;
        shell.AddCreatHit(target.gameObject.gameObject);
    }

    // Holds the joystick toward the point, a few frames at a time, until done or out of time.
    public static void DriveTo(GameEntity tank, Func<Vector3> target, Func<bool> done, int maxFrames) {
        for (int i = 0; i < maxFrames && !done(); i += 5) {
            Vector3 d = target() - tank.position.position;
            d.y = 0;
            d.Normalize();
            Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "joystick Move {0:0.###} {1:0.###}", d.x, d.z), "frames 5");
        }
        Do("joystick Move 0 0", "frames 1");
    }
}
