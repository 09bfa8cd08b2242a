-- The bundled database (ParaDB.db is made from this file at build time).
-- Level 1 (MapID 1), cell "column,row" (rows grow downward; the host puts cell (x,y) at world (x-28, 10-y)).
-- Devy starts at world (-20,0), cell 8,10; cells not listed hold no block.
--   row 2 : 2,2 Block32 | 3,2 4,2 5,2 Block8 oil | 6,2 Block32 | 10,2 Block9 | 11,2 Block27 gas | 12,2 Block9
--           16,2 17,2 Block7 bombs | 18,2 Block9 | 17,3 Block24 spikes | 22,2 Block7 lone bomb | 26,2 Block9
--   row 5 : 2,5 Block1 wood | 4,5 Block2 wood (2 hits) | 6,5 Block3 rock | 8,5 Block5 ice | 10,5 Block6 metal
--           12,5 Block10 jumper | 14,5 Block11 gem | 16,5 Block14 power-up | 18,5 Block20 one-step-fall
--           20,5 Block47 arrow | 22,5 Block13 portal (orange) | 24,5 Block45 final gem
--   row 8 : 2,8 Block15 switch | 4,8 5,8 Block16 walls | 12,8 Block17 flame switch | 13,8 Block18 flame
--           15,8 Block19 door | 18,8 20,8 Block12 gifts | 24,8 Block22 alpha | 27,8 Block30 fan
--   floor : 3,12 Void | 4,12 .. 12,12 Block32 | 13,12 Void
--   others: 20,11 Block26 falling spike over 20,13 Block32 | 30,14 Block23 laser (beam to -x) hitting 27,14 Block32
--           12,15 Block21 one-direction (Up) | 2,16 Block32 moving (x, 1 left, 2 right) | 7,16 Block32 circular
--           10,18 Block31 blades | 14,18 Block28 magnet + | 18,18 Block29 magnet - | 26,18 Block25 spike thrower (Up)
-- Level 2 (MapID 2): 28,12 .. 31,12 Block32; Devy at world (6,0).

CREATE TABLE Version(VersionNumber INTEGER);
INSERT INTO Version VALUES (1);

CREATE TABLE Settings(Sound INTEGER, ControlType INTEGER, Language TEXT);
INSERT INTO Settings VALUES (1, 0, 'English');

CREATE TABLE World(WorldID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, Unlocked INTEGER, StarsToUnlock INTEGER, WOrder INTEGER);
INSERT INTO World VALUES (1,'World 1','World1',1,0,1),(2,'World 2','World2',0,0,2),(3,'World 3','World3',0,0,3),
	(4,'World 4','World4',0,0,4),(5,'World 5','World5',0,0,5);

CREATE TABLE Levels(LevelID INTEGER PRIMARY KEY, WorldID INTEGER, LevelNumber TEXT, MapID INTEGER, LevelTime INTEGER DEFAULT 60,
	StarsToUnlock INTEGER DEFAULT 0, Stars INTEGER DEFAULT 0, Type TEXT DEFAULT 'normal', Unlocked INTEGER, TutorialID INTEGER,
	Time INTEGER DEFAULT 0, Potion INTEGER DEFAULT 0, Mushroom INTEGER DEFAULT 0, Score INTEGER DEFAULT 0,
	MushroomsNum INTEGER DEFAULT 0, UserTime TEXT DEFAULT '9999');
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 150)
INSERT INTO Levels(LevelID, WorldID, LevelNumber, MapID, Unlocked, TutorialID)
	SELECT i, (i - 1) / 30 + 1, CAST((i - 1) % 30 + 1 AS TEXT), i, i = 1, i = 1 FROM n;

CREATE TABLE Achievements(AchievementID INTEGER PRIMARY KEY, BeforeDescription TEXT, AfterDescription TEXT, Unlocked INTEGER DEFAULT 0,
	AchievementCount INTEGER, AchievementType TEXT, achievementValue INTEGER, IconName TEXT, GameCenterID TEXT, AndroidID TEXT);
INSERT INTO Achievements(AchievementID, BeforeDescription, AfterDescription, AchievementCount, AchievementType, achievementValue, IconName, GameCenterID, AndroidID) VALUES
	(1,'Finish world 1','World 1 finished',1,'world',2,'ach_world','gc.world1','and.world1'),
	(2,'Finish world 2','World 2 finished',2,'world',3,'ach_world','gc.world2','and.world2'),
	(9,'Shoot 300 balls','300 balls shot',300,'Balls_Shot',1,'ach_balls','gc.balls300','and.balls300'),
	(10,'Shoot 500 balls','500 balls shot',500,'Balls_Shot',2,'ach_balls','gc.balls500','and.balls500'),
	(11,'Destroy 100 wood blocks','100 wood blocks destroyed',100,'Wood_Destroyed',2,'ach_wood','gc.wood100','and.wood100'),
	(12,'Destroy 50 bombs','50 bombs destroyed',50,'Bombs_Destroyed',2,'ach_bomb','gc.bombs50','and.bombs50'),
	(13,'Lose 50 balls to spikes','50 balls lost to spikes',50,'Spikes_Destroyed_Ball',2,'ach_spikes','gc.spikes50','and.spikes50'),
	(14,'Lose 50 balls to lasers','50 balls lost to lasers',50,'Laser_Destroyed_Ball',2,'ach_laser','gc.laser50','and.laser50'),
	(15,'Use 50 portals','50 portals used',50,'Portals_Used',2,'ach_portal','gc.portals50','and.portals50'),
	(16,'Burn 50 balls','50 balls burnt',50,'Burnt_Balls',2,'ach_fire','gc.burn50','and.burn50'),
	(17,'Collect 500 oil','500 oil collected',500,'Oil_Collected',2,'ach_oil','gc.oil500','and.oil500'),
	(18,'Collect 1000 oil','1000 oil collected',1000,'Oil_Collected',3,'ach_oil','gc.oil1000','and.oil1000'),
	(19,'Finish a level','First level finished',1,'levels',1,'ach_levels','gc.levels1','and.levels1'),
	(20,'Watch the credits','Credits watched',1,'credits',1,'ach_credits','gc.credits','and.credits'),
	(21,'Break an ice block','Ice block broken',1,'ice',1,'ach_ice','gc.ice1','and.ice1'),
	(22,'Blow up a normal block','Normal block blown up',1,'explodenormal',1,'ach_bomb','gc.explodenormal','and.explodenormal'),
	(23,'Blow up a spike block','Spike block blown up',1,'explodespike',1,'ach_bomb','gc.explodespike','and.explodespike');

CREATE TABLE InAppPurchase(IAPID INTEGER PRIMARY KEY, Name TEXT, Unlocked INTEGER DEFAULT 0);
INSERT INTO InAppPurchase(IAPID, Name) VALUES (1,'Mushrooms3000'),(2,'Mushrooms8000');

CREATE TABLE CharacterItems(id INTEGER PRIMARY KEY, name TEXT, image TEXT, type TEXT, unlocked INTEGER, price INTEGER,
	PosX INTEGER, PosY INTEGER, colorR INTEGER DEFAULT 0, colorG INTEGER DEFAULT 0, colorB INTEGER DEFAULT 0);
INSERT INTO CharacterItems(id, name, image, type, unlocked, price, PosX, PosY, colorR, colorG, colorB) VALUES
	(1,'Top hat','hat_top','Hats',1,100,0,60,0,0,0),(2,'Cap','hat_cap','Hats',0,300,0,55,0,0,0),(3,'Crown','hat_crown','Hats',0,600,0,65,0,0,0),
	(4,'Curly','moustache_curly','Moustaches',1,100,0,-10,0,0,0),(5,'Walrus','moustache_walrus','Moustaches',0,300,0,-12,0,0,0),
	(6,'Pencil','moustache_pencil','Moustaches',0,500,0,-8,0,0,0),(7,'Glasses','acc_glasses','Accessories',1,200,0,20,0,0,0),
	(8,'Bow tie','acc_bowtie','Accessories',0,400,0,-40,200,30,30),(9,'Scarf','acc_scarf','Accessories',0,600,0,-45,0,0,0);

CREATE TABLE CharacterSkins(id INTEGER PRIMARY KEY, name TEXT, description TEXT, image TEXT, price TEXT, unlocked INTEGER DEFAULT 0,
	[order] INTEGER, powerup_type INTEGER DEFAULT 0, powerup_amount INTEGER DEFAULT 0);
-- [order] is the skin's ShopSkins slot (the one InAppPurchaseManager marks), so SkinsList[slot] is that skin.
INSERT INTO CharacterSkins(id, name, description, image, price, [order]) VALUES
	(3,'Slash','A slasher','skin_slash','1500',0),(9,'SexUgly','Ugly and proud','skin_sexugly','1500',1),
	(13,'Anonymous','Nobody knows','skin_anonymous','1500',2),(2,'Samurai','Way of the sword','skin_samurai','1500',3),
	(5,'Space','Out of this world','skin_space','1500',4),(6,'Tribe','From the tribe','skin_tribe','1500',5),
	(12,'Egg','Fresh out','skin_egg','1500',6),(7,'Watermelon','Juicy','skin_watermelon','1500',7),
	(4,'Shroom','A mushroom','skin_shroom','2000',8),(11,'Badtrip','A bad trip','skin_badtrip','1500',9);
INSERT INTO CharacterSkins(id, name, description, image, price, unlocked, [order]) VALUES (1,'Devy','The devil himself','skin_devy','0',1,10);

CREATE TABLE Collectables(CollectableID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, WorldID INTEGER, LevelID INTEGER);
INSERT INTO Collectables VALUES (1,'Golden pitchfork','collectable_pitchfork',1,1);

CREATE TABLE Tutorial(TutorialID INTEGER PRIMARY KEY, TutorialName TEXT, TutorialTitle TEXT, TutorialLevel INTEGER);
INSERT INTO Tutorial VALUES (1,'Tutorial1','Rotate the world',1);

CREATE TABLE Block(BlockID INTEGER PRIMARY KEY, BlockNumber TEXT, BlockTag TEXT);
INSERT INTO Block(BlockNumber, BlockTag) VALUES ('EmptyBlock','Untagged'),('Void','Untagged'),('Fire','Fire'),
	('Block1','WoodBlock'),('Block2','WoodBlock'),('Block3','RockObstacle'),('Block4','RockObstacle'),('Block5','WoodBlock'),
	('Block6','MetalObstacle'),('Block7','ExplosionObstacle'),('Block8','Oil'),('Block9','NormalBlock'),('Block10','JumperObstacle'),
	('Block11','GemBlock'),('Block12','GiftBlock'),('Block13','PortalBlock'),('Block14','PowerUp'),('Block15','SwitchBlock'),
	('Block16','WallBlock'),('Block17','FlameSwitch'),('Block18','Flame'),('Block19','Door'),('Block20','OneStepFall'),
	('Block21','OneDirection'),('Block22','AlphaBlock'),('Block23','LaserBlock'),('Block24','SpikeBlock'),('Block25','SpikeThrower'),
	('Block26','FallingBlock'),('Block27','GasBlock'),('Block28','MagnetPlusObstacle'),('Block29','MagnetMinusObstacle'),
	('Block30','FanObstacle'),('Block31','BladesBlock'),('Block32','GroundBlock'),('Block45','GemBlock'),('Block47','ArrowBlock'),
	('Block48','ArrowBlock');

CREATE TABLE Ball(BallID INTEGER PRIMARY KEY, BallName TEXT, BallTag TEXT);
INSERT INTO Ball VALUES (1,'BasicBall','Ball');

-- Attributes are named once and given values per block or ball; the views list them by name.
CREATE TABLE Attribute(AttribID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO Attribute VALUES (1,'NumberOfHits'),(2,'Score'),(3,'TimeBonus');
CREATE TABLE BlockAttribute(BlockID INTEGER, AttribID INTEGER, Value TEXT);
INSERT INTO BlockAttribute SELECT BlockID, 2, '10' FROM Block;
INSERT INTO BlockAttribute SELECT BlockID, 1, CASE BlockNumber WHEN 'Block2' THEN '2' WHEN 'Block3' THEN '2' ELSE '1' END
	FROM Block WHERE BlockNumber IN ('Block1','Block2','Block3','Block4','Block5');
INSERT INTO BlockAttribute SELECT BlockID, 3, '5' FROM Block WHERE BlockNumber = 'Block14';
CREATE TABLE BallAttribute(BallID INTEGER, AttribID INTEGER, Value TEXT);
CREATE VIEW AttributesView AS SELECT v.BlockID, a.Name AS Attrib, v.Value FROM BlockAttribute v JOIN Attribute a USING (AttribID);
CREATE VIEW BallView AS SELECT v.BallID, a.Name AS Attrib, v.Value FROM BallAttribute v JOIN Attribute a USING (AttribID);

CREATE TABLE MapBlocks(MapID INTEGER, ColumnRow TEXT, BlockName TEXT, MoveLeft INTEGER DEFAULT 0, MoveRight INTEGER DEFAULT 0,
	PatrolAxis INTEGER DEFAULT 0, FanRotation INTEGER DEFAULT 0, PortalColor INTEGER DEFAULT 0, LaserOff TEXT DEFAULT '3',
	LaserOn TEXT DEFAULT '3', LaserHeat TEXT DEFAULT '2', SpikeRotation INTEGER DEFAULT 0, LaserRotation INTEGER DEFAULT 0,
	ArrowRotation INTEGER DEFAULT 0, ThrowerRotation INTEGER DEFAULT 0, Circular INTEGER DEFAULT 0, AlphaOn INTEGER DEFAULT 2,
	AlphaOff INTEGER DEFAULT 2, FallingMass TEXT DEFAULT '1', FallingCooling TEXT DEFAULT '3', OneDirectionRotation INTEGER DEFAULT 0,
	DevilLocationX TEXT DEFAULT '0', DevilLocationY TEXT DEFAULT '0');
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName) VALUES
	(1,'2,2','Block32'),(1,'3,2','Block8'),(1,'4,2','Block8'),(1,'5,2','Block8'),(1,'6,2','Block32'),
	(1,'10,2','Block9'),(1,'11,2','Block27'),(1,'12,2','Block9'),
	(1,'16,2','Block7'),(1,'17,2','Block7'),(1,'18,2','Block9'),(1,'17,3','Block24'),(1,'22,2','Block7'),(1,'26,2','Block9'),
	(1,'2,5','Block1'),(1,'4,5','Block2'),(1,'6,5','Block3'),(1,'8,5','Block5'),(1,'10,5','Block6'),(1,'12,5','Block10'),
	(1,'14,5','Block11'),(1,'16,5','Block14'),(1,'18,5','Block20'),(1,'20,5','Block47'),(1,'24,5','Block45'),
	(1,'2,8','Block15'),(1,'4,8','Block16'),(1,'5,8','Block16'),(1,'12,8','Block17'),(1,'13,8','Block18'),(1,'15,8','Block19'),
	(1,'18,8','Block12'),(1,'20,8','Block12'),(1,'24,8','Block22'),(1,'27,8','Block30'),
	(1,'3,12','Void'),(1,'4,12','Block32'),(1,'5,12','Block32'),(1,'6,12','Block32'),(1,'7,12','Block32'),(1,'8,12','Block32'),
	(1,'9,12','Block32'),(1,'10,12','Block32'),(1,'11,12','Block32'),(1,'12,12','Block32'),(1,'13,12','Void'),
	(1,'20,13','Block32'),(1,'27,14','Block32'),(1,'10,18','Block31'),(1,'14,18','Block28'),(1,'18,18','Block29'),(1,'26,18','Block25'),
	(2,'28,12','Block32'),(2,'29,12','Block32'),(2,'30,12','Block32'),(2,'31,12','Block32');
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName, PortalColor) VALUES (1,'22,5','Block13',1);
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName, FallingMass, FallingCooling) VALUES (1,'20,11','Block26','1','2');
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName, LaserRotation, LaserOn, LaserOff, LaserHeat) VALUES (1,'30,14','Block23',0,'1','1','1');
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName, OneDirectionRotation) VALUES (1,'12,15','Block21',1);
INSERT INTO MapBlocks(MapID, ColumnRow, BlockName, MoveLeft, MoveRight, PatrolAxis, Circular) VALUES
	(1,'2,16','Block32',1,2,0,0),(1,'7,16','Block32',1,1,0,1);
UPDATE MapBlocks SET DevilLocationX = '-20', DevilLocationY = '0' WHERE MapID = 1;
UPDATE MapBlocks SET DevilLocationX = '6' WHERE MapID = 2;
