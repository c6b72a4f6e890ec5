-- 매장 DB(agent.database)의 대기 목록
CREATE TABLE IF NOT EXISTS waiting (
    waitingindex INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    waitphonenumber VARCHAR(20) NOT NULL,
    waitnumber VARCHAR(10) NOT NULL
);
