-- Logs a login of @userid and returns that user's logins, newest first.
INSERT INTO LoginLog (UserId, Ip, Qtp, LoginTime) VALUES (@userid, @ip, @qtp, strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'));
SELECT UserId, Ip, Qtp, LoginTime FROM LoginLog WHERE UserId = @userid ORDER BY LoginTime DESC, rowid DESC;
