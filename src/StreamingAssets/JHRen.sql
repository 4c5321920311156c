-- 数据表 JHRen：ZKey 为查询键
CREATE TABLE JHRen (ZKey TEXT PRIMARY KEY, Shenfen TEXT, IsHaveHanhua INTEGER, Huanhua TEXT, Duihua TEXT, Menpai TEXT, HaoganI INTEGER, ZhuxianZKey TEXT, PTName TEXT, PTDes TEXT);
INSERT INTO JHRen VALUES ('PTXiaoer', 'Putong', 1, '店小二吆喝道：上好的女儿红，客官尝尝！', '客官里面请，小店酒菜齐全。', 'None', 0, 'None', '店小二', '客栈里跑堂的伙计，手脚麻利。');
INSERT INTO JHRen VALUES ('PTShuoshu', 'Putong', 0, 'None', '话说那江湖之中，英雄辈出……', 'None', 0, 'None', '说书先生', '茶馆里说书的老先生，肚里尽是江湖掌故。');
INSERT INTO JHRen VALUES ('YZhangtianx', 'SLZhangmen', 0, 'None', '有间客栈的生意，向来只和正道朋友做。', 'Youjian', 300, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('YXiangyou', 'SLDizi', 0, 'None', '掌柜的吩咐过，客官有事尽管开口。', 'Youjian', 100, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('GWanzhens', 'SLZhangmen', 1, '万震山冷笑道：龙门的买卖，谁敢插手？', '阁下来龙门客栈，有何贵干？', 'Longmen', 300, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('GZhaozix', 'ZhuxianRen', 0, 'None', '九龙山烽火又起，少侠可愿助我一臂之力？', 'None', 0, 'ZXjlsfh', 'None', 'None');
INSERT INTO JHRen VALUES ('PTXiangke', 'Putong', 0, 'None', '武当的香火，真是一年比一年旺。', 'None', 0, 'None', '进香客', '上山进香的百姓。');
INSERT INTO JHRen VALUES ('OYuanxuy', 'MPZhangmen', 1, '袁虚宇道：太极之道，在于以柔克刚。', '贫道袁虚宇，施主远来辛苦。', 'Wudang', 400, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('YZhangsongx', 'MPDizi', 0, 'None', '师父正在闭关，施主请回吧。', 'Wudang', 200, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('YWudangdz', 'MPDizi', 0, 'None', '武当弟子，见过施主。', 'Wudang', 100, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('PTLiehu', 'Putong', 0, 'None', '岭上山贼横行，少侠千万小心。', 'None', 0, 'None', '猎户', '住在山脚下的猎户，熟悉山路。');
INSERT INTO JHRen VALUES ('WXiaohunh', 'Yeguai', 1, '小混混嚷道：此路是我开，留下买路财！', '看什么看，再看打你！', 'None', 0, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('WHdh', 'Yeguai', 0, 'None', '俺这双拳头，可不认人！', 'None', 0, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('YLieduohen', 'YeBoss', 1, '烈夺恨狂笑道：黑风岭是老子的地盘！', '来得正好，老子的刀正饿着呢。', 'None', 0, 'None', 'None', 'None');
INSERT INTO JHRen VALUES ('CMujunz', 'ZhuxianRen', 0, 'None', '大理江湖大乱，还请少侠出手相助。', 'None', 0, 'ZXdljhzle', 'None', 'None');
